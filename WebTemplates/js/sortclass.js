/* Sorting of the hospital quality tables by a header link. */
function ts_resortTable(link) {
    var th = link;
    while (th && th.tagName !== 'TH') th = th.parentNode;
    var table = th;
    while (table && table.tagName !== 'TABLE') table = table.parentNode;
    var arrow = link.getElementsByTagName('span')[0];
    var down = arrow && arrow.getAttribute('sortdir') === 'down';
    if (arrow) arrow.setAttribute('sortdir', down ? 'up' : 'down');
    sortRows(table, th.cellIndex, down);
}
