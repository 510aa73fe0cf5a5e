// Linked into the head by JsFileLink.
var exampleScriptLoaded = true;
