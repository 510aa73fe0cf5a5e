// Helpers shared by HelpBox, LabelHelpBox and Dialog.
var Common = {
  get: function (id) { return typeof id == 'string' ? document.getElementById(id) : id; },
  show: function (id) { var e = Common.get(id); if (e) e.style.display = 'block'; },
  hide: function (id) { var e = Common.get(id); if (e) e.style.display = 'none'; },
  toggle: function (id) {
    var e = Common.get(id);
    if (e) e.style.display = e.style.display == 'none' ? 'block' : 'none';
  }
};
