/* Tables of class "sortable" sort by a click on a column heading. */
$(function () {
    var tables = document.getElementsByClassName('sortable');
    for (var i = 0; i < tables.length; i++) {
        var table = tables[i];
        stripe(table);
        if (!table.tHead) continue;
        var heads = table.tHead.rows[table.tHead.rows.length - 1].cells;
        for (var j = 0; j < heads.length; j++) {
            heads[j].style.cursor = 'pointer';
            heads[j].addEventListener('click', function () {
                var t = this;
                while (t.tagName !== 'TABLE') t = t.parentNode;
                this.sortdown = !this.sortdown;
                sortRows(t, this.cellIndex, this.sortdown);
            }, false);
        }
    }
});
