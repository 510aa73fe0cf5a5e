// Client side of ColorPicker: one shared palette (ColorPickerManager) and one ColorPicker object
// per control, which stores the picked colour in the hidden field <id>_colorValue, shows it on
// the label <id>_colorValueLabel and copies it into the attached text box.
var ColorPickerManager = {
  palette: null,
  current: null,
  Create: function (paletteId) {
    var palette = document.getElementById(paletteId);
    if (!palette) return;
    ColorPickerManager.palette = palette;
    var links = palette.getElementsByTagName('a');
    for (var i = 0; i < links.length; i++) {
      links[i].onclick = function () {
        var picker = ColorPickerManager.current;
        if (picker && this.className != 'cancelButton') {
          picker.SetColor(this.title == 'No Color' ? '' : this.title);
        }
        ColorPickerManager.Hide();
        return false;
      };
    }
  },
  Show: function (picker, anchor) {
    var palette = ColorPickerManager.palette;
    if (!palette) return;
    ColorPickerManager.current = picker;
    palette.style.left = anchor.offsetLeft + 'px';
    palette.style.top = (anchor.offsetTop + anchor.offsetHeight) + 'px';
    palette.style.display = 'block';
  },
  Hide: function () {
    if (ColorPickerManager.palette) ColorPickerManager.palette.style.display = 'none';
    ColorPickerManager.current = null;
  }
};

function ColorPicker(clientId, skinPath, textBoxClientId) {
  this.clientId = clientId;
  this.skinPath = skinPath;
  this.valueField = document.getElementById(clientId + '_colorValue');
  this.label = document.getElementById(clientId + '_colorValueLabel');
  this.textBox = textBoxClientId ? document.getElementById(textBoxClientId) : null;
  var picker = this;
  if (this.label) {
    this.label.onclick = function () { ColorPickerManager.Show(picker, picker.label); return false; };
  }
  this.ShowColor(this.valueField ? this.valueField.value : '');
}

ColorPicker.prototype.SetColor = function (color) {
  if (this.valueField) this.valueField.value = color;
  if (this.textBox) this.textBox.value = color;
  this.ShowColor(color);
};

ColorPicker.prototype.ShowColor = function (color) {
  if (!this.label) return;
  this.label.style.background = color ? color : "transparent url('" + this.skinPath + "/Nocolor.gif')";
};
