/* Functions every generated page calls. */
function createRequestObject() { }

function HelpModal(topic, kind) {
    var box = document.getElementById('helpbox');
    if (!box) {
        box = document.createElement('div');
        box.id = 'helpbox';
        box.className = 'helpbox';
        document.body.appendChild(box);
    }
    var text = (window.helpText && window.helpText[topic]) ? window.helpText[topic]
        : 'There is no further information on this item in this web site.';
    box.innerHTML = '<p><b>' + topic + '</b></p><p>' + text + '</p><p><button type="button" class="btnRptSel" onclick="this.parentNode.parentNode.style.display=\'none\'">Close</button></p>';
    box.style.display = 'block';
}

function HelpModal2(code, kind, id) { HelpModal(code, kind); }

function idSelect(id) {
    var e = document.getElementById(id);
    if (!e || !window.getSelection) return;
    var range = document.createRange();
    range.selectNodeContents(e);
    window.getSelection().removeAllRanges();
    window.getSelection().addRange(range);
}

function goBack() { history.back(); }

function gotoMark() { if (location.hash) location.href = location.hash; }

/* Sorts the body rows of a table by one column; a cell's hidden sort key (div.hid) wins over its text. */
function sortRows(table, col, down) {
    var body = table.tBodies[table.tBodies.length - 1];
    var rows = Array.prototype.slice.call(body.rows);
    function key(row) {
        var cell = row.cells[col];
        if (!cell) return '';
        var hid = cell.getElementsByClassName('hid');
        var t = (hid.length ? hid[0].textContent : cell.textContent).replace(/[$,%]/g, '').trim();
        var n = parseFloat(t);
        return isNaN(n) ? t.toLowerCase() : n;
    }
    rows.sort(function (a, b) {
        var x = key(a), y = key(b);
        var r = (typeof x === typeof y) ? (x < y ? -1 : x > y ? 1 : 0) : (typeof x === 'number' ? -1 : 1);
        return down ? -r : r;
    });
    for (var i = 0; i < rows.length; i++) body.appendChild(rows[i]);
    stripe(table);
}

function stripe(table) {
    if (!table) return;
    for (var b = 0; b < table.tBodies.length; b++)
        for (var i = 0; i < table.tBodies[b].rows.length; i++)
            table.tBodies[b].rows[i].className = table.tBodies[b].rows[i].className.replace(/ ?odd/, '') + (i % 2 ? ' odd' : '');
}
