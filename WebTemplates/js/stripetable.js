/* Stripes every table of the page. */
function stripe_tables() {
    var t = document.getElementsByTagName('table');
    for (var i = 0; i < t.length; i++) stripe(t[i]);
}
