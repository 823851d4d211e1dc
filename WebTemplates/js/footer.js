/* Closes the content area opened by header.js and writes the footer. */
document.write('</div>\n<div id="footer">' + (window.siteInfo ? window.siteInfo.entity : '') + '</div>');
