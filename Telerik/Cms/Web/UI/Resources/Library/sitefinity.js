// Element lookup for the message scripts.
function sfGetElement(id) {
  return typeof id == 'string' ? document.getElementById(id) : id;
}
