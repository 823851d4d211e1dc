/* The hospital quality tables (qual/cls/pub and qual/cls/pro): tabs, rating keys, links. */
var compare = /_B\.html/.test(location.pathname) ? 1 : 0;

function showkeys(keys) {
    var all = ['X', 'P', 'O'];
    for (var i = 0; i < all.length; i++) {
        var e = document.getElementById('key' + all[i]);
        if (e) e.style.display = (keys.indexOf(all[i]) >= 0) ? '' : 'none';
    }
}

function showChart(topic, code, cmp) { location.href = siteRoot + 'Charts.html?m=' + code + '&c=' + cmp; }

function godet(code) { location.href = siteRoot + 'qual/det/reg/D_All_' + code + '.html'; }

function switchCompare(sel) { location.href = location.href.replace(/_[AB]\.html/, sel.selectedIndex == 1 ? '_B.html' : '_A.html'); }

function switchView() {
    var h = location.href;
    location.href = h.indexOf('/pub/') >= 0 ? h.replace('/pub/', '/pro/') : h.replace('/pro/', '/pub/');
}

function showTab(id) {
    var tabs = document.getElementById('tabs');
    if (!tabs) return;
    for (var i = 0; i < tabs.children.length; i++) {
        var c = tabs.children[i];
        if (c.id && c.id.indexOf('tabs-') === 0) c.style.display = (c.id === id) ? '' : 'none';
    }
    var links = tabs.getElementsByTagName('ul')[0].getElementsByTagName('a');
    for (var j = 0; j < links.length; j++)
        links[j].className = (links[j].getAttribute('href') === '#' + id) ? 'selected' : '';
}

$(function () {
    var tabs = document.getElementById('tabs');
    if (!tabs || !tabs.getElementsByTagName('ul').length) return;
    var links = tabs.getElementsByTagName('ul')[0].getElementsByTagName('a');
    for (var i = 0; i < links.length; i++)
        links[i].addEventListener('click', function (ev) { ev.preventDefault(); showTab(this.getAttribute('href').substring(1)); }, false);
    // the page's own click handlers (rating keys) are added after this one runs
    if (links.length) setTimeout(function () { links[0].click(); }, 0);
});
