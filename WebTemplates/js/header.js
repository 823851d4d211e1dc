/* Writes the site header and menu. The root of the site is found from this script's own link,
   so any page at any depth can include it. makePathControl fills in the values in %...%. */
(function () {
    var scripts = document.getElementsByTagName('script');
    var src = scripts[scripts.length - 1].getAttribute('src');
    var root = src.substring(0, src.length - 'js/header.js'.length);
    var site = {
        title: '%SCREEN_TITLE%', entity: '%ENTITY_NAME%', area: '%AREA_NAME%',
        logo: '%LOGO%', logoWidth: '%LOGO_WIDTH%', logoHeight: '%LOGO_HEIGHT%',
        qi: %PATH_QI%, maps: %PATH_QMAPS%, util: %PATH_UTIL%, rates: %PATH_RATES%
    };
    window.siteRoot = root;
    window.siteInfo = site;
    var h = (typeof heading !== 'undefined') ? heading : '';
    document.title = site.title + (h ? ' - ' + h : '');
    var menu = [['home', 'index.html', 'Home', true],
                ['hq', 'Quality.html', 'Hospital Quality', site.qi],
                ['asby', 'AvoidableStays.html', 'Maps of Avoidable Stays', site.maps],
                ['util', 'Utilization.html', 'Utilization', site.util],
                ['rbc', 'RatesMaps.html', 'County Rates', site.rates]];
    var out = '<div id="header">';
    if (site.logo) out += '<img id="logo" src="' + root + 'img/' + site.logo + '" alt="logo"' +
        (site.logoWidth ? ' width="' + site.logoWidth + '"' : '') + (site.logoHeight ? ' height="' + site.logoHeight + '"' : '') + ' />';
    out += '<span class="entity">' + site.entity + '</span></div>\n<ul id="menu">';
    for (var i = 0; i < menu.length; i++)
        out += '<li' + (menu[i][3] ? '' : ' style="display:none"') + '><a id="' + menu[i][0] + '" href="' + root + menu[i][1] + '">' + menu[i][2] + '</a></li>';
    out += '</ul>\n<div id="content">';
    if (typeof whofor !== 'undefined' && whofor) out += '<p class="crumb">' + whofor + (h ? ' &gt; ' + h : '') + '</p>';
    document.write(out);
})();
