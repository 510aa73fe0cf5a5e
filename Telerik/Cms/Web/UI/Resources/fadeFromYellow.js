// Fades the background of a message from yellow to its mode's colour (r, g, b); with no colour
// given it fades to white.
function FadeFromYellow(id, r, g, b) {
  var element = sfGetElement(id);
  if (!element) return;
  var to = (typeof r == 'number') ? [r, g, b] : [255, 255, 255];
  var steps = 20, step = 0;
  (function next() {
    element.style.background = blendColor([255, 255, 0], to, step, steps);
    if (step++ < steps) setTimeout(next, 40);
  })();
}
