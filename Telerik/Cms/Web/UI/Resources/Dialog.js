// Client side of Dialog: every rendered dialog is added to the one DialogManager, which opens
// and closes it by its client id. A click on the dialog's title closes it.
function DialogWindow(id) {
  this.id = id;
  this.element = Common.get(id);
  var dialog = this;
  if (this.element && this.element.firstElementChild) {
    this.element.firstElementChild.onclick = function () { dialog.Close(); };
  }
}

DialogWindow.prototype.Open = function () { Common.show(this.element); };
DialogWindow.prototype.Close = function () { Common.hide(this.element); };
DialogWindow.prototype.Toggle = function () { Common.toggle(this.element); };

function DialogManager() {
  this.dialogs = {};
}

DialogManager.instance = null;

DialogManager.GetInstance = function () {
  if (DialogManager.instance == null) DialogManager.instance = new DialogManager();
  return DialogManager.instance;
};

DialogManager.prototype.AddDialog = function (dialog) { this.dialogs[dialog.id] = dialog; };
DialogManager.prototype.GetDialog = function (id) { return this.dialogs[id]; };
DialogManager.prototype.Open = function (id) { var d = this.dialogs[id]; if (d) d.Open(); };
DialogManager.prototype.Close = function (id) { var d = this.dialogs[id]; if (d) d.Close(); };
DialogManager.prototype.Toggle = function (id) { var d = this.dialogs[id]; if (d) d.Toggle(); };
