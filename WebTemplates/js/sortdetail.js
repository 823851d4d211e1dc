/* Sorting of the measure detail tables (qual/det/reg). */
function sortTable(link, col) {
    var table = link;
    while (table && table.tagName !== 'TABLE') table = table.parentNode;
    link.sortdown = !link.sortdown;
    sortRows(table, col, link.sortdown);
}
