/* Charts.html and ChartsText.html: load the chart data of one measure (qual/cls/chart/<code>.js)
   and show it as bars or as a table. */
var HospList = [];
var varholder = '';
var vartext = '';

function chartPage(asText) {
    var q = {};
    var parts = location.search.substring(1).split('&');
    for (var i = 0; i < parts.length; i++) { var kv = parts[i].split('='); q[kv[0]] = decodeURIComponent(kv[1] || ''); }
    window.chartAsText = asText;
    HospList = q.hosps ? q.hosps.split(',') : [];
    varholder = (asText ? 'Charts.html' : 'ChartsText.html') + location.search;
    vartext = asText ? 'Show as a bar chart' : 'Show as a text table';
    if (/^[A-Za-z0-9_.\-]+$/.test(q.m || ''))
        document.write('<script type="text/javascript" src="qual/cls/chart/' + q.m + '.js"><\/script>');
    else
        document.write('<p>No measure was chosen.</p>');
}

/* data rows: [value, name, hospital id, 0, confidence interval]; -1 (or 999999 when lower is
   better) means not enough data */
function BuildChartData(target, data, hosps, betterLow, tableId) {
    var rows = [], missing = [], max = 0;
    for (var i = 0; i < data.length; i++) {
        var v = data[i][0];
        if (v < 0 || (betterLow && v >= 999999)) missing.push(data[i]);
        else { rows.push(data[i]); if (v > max) max = v; }
    }
    rows.sort(function (a, b) { return betterLow ? a[0] - b[0] : b[0] - a[0]; });
    var out = '<table class="FullDetail chart" id="' + tableId + '" cellspacing="0"><thead><tr><th>Hospital</th>' +
        (window.chartAsText ? '' : '<th>&nbsp;</th>') + '<th>Value</th></tr></thead><tbody>';
    for (var j = 0; j < rows.length; j++) {
        var r = rows[j];
        var mark = (hosps.indexOf(r[2]) >= 0 || /^(US|AVG|TOP10|TOPIFM)$/.test(r[2])) ? ' class="mark"' : '';
        out += '<tr' + mark + '><td>' + r[1] + '</td>';
        if (!window.chartAsText)
            out += '<td class="barcell"><div class="bar" style="width:' + (max > 0 ? Math.round(300 * r[0] / max) : 0) + 'px"></div></td>';
        out += '<td>' + r[0] + r[4] + '</td></tr>';
    }
    for (var k = 0; k < missing.length; k++)
        out += '<tr><td>' + missing[k][1] + '</td>' + (window.chartAsText ? '' : '<td></td>') + '<td>Not enough data</td></tr>';
    out += '</tbody></table>';
    target[0].innerHTML = out;
}
