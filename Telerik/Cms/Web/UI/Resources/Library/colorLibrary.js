// Colour helpers for the message scripts: a CSS colour from its parts, and a step between two.
function rgbColor(r, g, b) {
  return 'rgb(' + Math.round(r) + ',' + Math.round(g) + ',' + Math.round(b) + ')';
}

function blendColor(from, to, step, steps) {
  var part = step / steps;
  return rgbColor(from[0] + (to[0] - from[0]) * part, from[1] + (to[1] - from[1]) * part, from[2] + (to[2] - from[2]) * part);
}
