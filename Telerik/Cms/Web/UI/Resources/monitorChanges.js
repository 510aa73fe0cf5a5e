// Leave-page warning of MonitorChanges: the values of the form's fields when the page loaded are
// compared with their values when the page is left.
var needToConfirm = true;
var callAjaxFunc = true;
var monitoredValues = null;

function monitoredFields() {
  var values = [];
  for (var f = 0; f < document.forms.length; f++) {
    var elements = document.forms[f].elements;
    for (var i = 0; i < elements.length; i++) {
      var e = elements[i];
      if (e.type == 'hidden' || e.type == 'submit' || e.type == 'button') continue;
      values.push(e.type == 'checkbox' || e.type == 'radio' ? String(e.checked) : e.value);
    }
  }
  return values;
}

if (window.addEventListener) window.addEventListener('load', function () { monitoredValues = monitoredFields(); }, false);

// True when nothing changed since the page loaded (and no earlier postback left unsaved changes).
function checkValues() {
  if (typeof unsavedChanges != 'undefined' && unsavedChanges) return false;
  if (monitoredValues == null) return true;
  var now = monitoredFields();
  if (now.length != monitoredValues.length) return false;
  for (var i = 0; i < now.length; i++) {
    if (now[i] != monitoredValues[i]) return false;
  }
  return true;
}

// The answer of onbeforeunload: the changes message when something changed, the locked message
// when the page is locked for editing, nothing when the page may be left quietly.
function confirmCloseChangesLocked(changesMsg, lockedMsg, locked) {
  if (!needToConfirm) return undefined;
  if (!checkValues()) return changesMsg;
  if (locked && lockedMsg) return lockedMsg;
  return undefined;
}
