// Stand-in for the tooltip package's help script (stubs/RadToolTip): not that script. A help image
// of FormItemHelp names its text as onmouseover="return escape('txt_<id>')"; over such an image
// the div of that id is shown under it, and hidden again when the mouse leaves.
(function () {
  function textOf(element) {
    var m = /escape\('([^']+)'\)/.exec((element && element.getAttribute && element.getAttribute('onmouseover')) || '');
    return m ? document.getElementById(m[1]) : null;
  }
  document.addEventListener('mouseover', function (e) {
    var text = textOf(e.target);
    if (!text) return;
    text.style.position = 'absolute';
    text.style.left = e.target.offsetLeft + 'px';
    text.style.top = (e.target.offsetTop + e.target.offsetHeight) + 'px';
    text.style.display = 'block';
  });
  document.addEventListener('mouseout', function (e) {
    var text = textOf(e.target);
    if (text) text.style.display = 'none';
  });
})();
