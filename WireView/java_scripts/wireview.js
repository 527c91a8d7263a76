/*
 * The page script of WireView: loads the sheet named in the address (#<sheet folder>#<language>)
 * through window.external (HtmlHelper), and serves the functions the toolbar invokes.
 */
var sheets = [], sheetIndex = -1, scale = 1;
var languageFolders = { DE: 'DEUTSCH', EN: 'ENGLISCH', FR: 'FRANZOESISCH', IT: 'ITALIENISCH', ES: 'SPANISCH' };
var zoomMode = false, selectMode = false, filterMode = false, helpMode = false;

window.onerror = function (message, url, line) {
    window.external.LogJsError(url + ':' + line + ' ' + message);
};

function sheetElement() { return document.getElementById('sheet').getElementsByTagName('svg')[0]; }

function reportState() {
    window.external.UpdateBackwardState(helpMode, filterMode, selectMode,
        sheetIndex < sheets.length - 1, sheetIndex > 0);
    updateOverviewBox();
}

function showSheet(folder) {
    var path = window.external.GetSvgPath(folder) + '/sheet.svg';
    var svg = window.external.GetSvg(path, false);
    document.getElementById('sheet').innerHTML = svg;
    if (!svg) {
        window.external.LogJsError('sheet not found: ' + path);
        return;
    }
    scale = 1;
    applyScale();
    window.external.SetOverviewSvg(path);
    // WireViewBrowser loads the new thumbnail on its timer: place the box again once it is in
    setTimeout(updateOverviewBox, 250);
}

// The same sheet from the folder of the address's language where it exists, else the folder as given.
function folderForLanguage(folder, language) {
    if (!language) return folder;
    var target = '/' + (languageFolders[language] || 'ENGLISCH') + '/';
    for (var key in languageFolders) {
        var other = folder.replace('/' + languageFolders[key] + '/', target);
        if (other !== folder && window.external.GetSvg(window.external.GetSvgPath(other) + '/sheet.svg', true)) return other;
    }
    return folder;
}

function openSheet(folder) {
    sheets = sheets.slice(0, sheetIndex + 1);
    sheets.push(folder);
    sheetIndex = sheets.length - 1;
    showSheet(folder);
    reportState();
}

function applyScale() {
    var svg = sheetElement();
    if (!svg) return;
    var box = svg.viewBox.baseVal;
    svg.setAttribute('width', box.width * scale * 4);
    svg.setAttribute('height', box.height * scale * 4);
}

function zoomManual(zoomIn) {
    scale = zoomIn ? scale * 1.25 : scale / 1.25;
    applyScale();
    updateOverviewBox();
}

function toggleZoom(on) { zoomMode = on; }

function refreshSVG() {
    showSheet(sheets[sheetIndex]);
    reportState();
}

function checkHistoryState(direction) {
    var next = direction === 'fwd' ? sheetIndex + 1 : sheetIndex - 1;
    if (next < 0 || next >= sheets.length) return;
    sheetIndex = next;
    showSheet(sheets[sheetIndex]);
    window.external.UpdateTitle(sheets[sheetIndex] + '/sheet.svg');
    reportState();
}

function eachWire(action) {
    var wires = document.getElementById('sheet').getElementsByTagName('*');
    for (var i = 0; i < wires.length; i++) {
        var cls = wires[i].getAttribute('class') || '';
        if (/(^| )net( |$)/.test(cls)) action(wires[i], cls);
    }
}

function select_wires_wrapper() { selectMode = !selectMode; reportState(); }

function deselect_wires_wrapper() {
    eachWire(function (wire, cls) { wire.setAttribute('class', cls.replace(/ selected/g, '')); });
    applyFilter();
    reportState();
}

function applyFilter() {
    eachWire(function (wire, cls) {
        cls = cls.replace(/ filtered/g, '');
        if (filterMode && cls.indexOf(' selected') < 0) cls += ' filtered';
        wire.setAttribute('class', cls);
    });
}

function check_status_wrapper() { filterMode = !filterMode; applyFilter(); reportState(); }

function checkHelpStatus() {
    helpMode = !helpMode;
    document.getElementById('status').innerHTML = '';
    reportState();
}

function printPlan() {
    var svg = sheetElement();
    if (!svg) return false;
    return window.external.ExportSVGForPrint(document.getElementById('sheet').innerHTML);
}

function GetBrowserFocus() { document.getElementById('sheet').focus(); }

function updateOverviewBox() {
    var svg = sheetElement(), view = document.getElementById('sheet');
    if (!svg) return;
    var ratio = window.external.GetOverviewWidth() / svg.getAttribute('width');
    window.external.UpdateOverviewBoxPostion(view.scrollLeft * ratio, view.scrollTop * ratio,
        Math.min(view.clientWidth * ratio, window.external.GetOverviewWidth()),
        Math.min(view.clientHeight, svg.getAttribute('height')) * ratio);
}

document.getElementById('sheet').onscroll = updateOverviewBox;

document.getElementById('sheet').onclick = function (e) {
    var target = e.target || e.srcElement;
    if (zoomMode) {
        zoomManual(true);
        zoomMode = false;
        window.external.ResetZoomButtonState();
        return;
    }
    for (var node = target; node && node.getAttribute; node = node.parentNode) {
        var link = node.getAttribute('xlink:href') || node.getAttribute('href');
        if (node.nodeName.toLowerCase() === 'a' && link) {
            if (e.preventDefault) e.preventDefault(); else e.returnValue = false;
            var parts = sheets[sheetIndex].split('/');
            parts.pop();
            var folder = parts.join('/') + '/' + link.replace('../', '');
            openSheet(folder);
            window.external.UpdateTitle(folder + '/sheet.svg');
            return;
        }
    }
    var title = target.getElementsByTagName ? target.getElementsByTagName('title')[0] : null;
    if (helpMode) document.getElementById('status').innerHTML = title ? title.textContent : '';
    var cls = target.getAttribute && target.getAttribute('class');
    if (selectMode && cls && /(^| )net( |$)/.test(cls)) {
        target.setAttribute('class', cls.indexOf(' selected') < 0 ? cls + ' selected' : cls.replace(/ selected/g, ''));
        applyFilter();
    }
};

var address = decodeURIComponent(window.location.hash).split('#');
var givenFolder = address[1] || '', shownFolder = folderForLanguage(givenFolder, address[2]);
openSheet(shownFolder);
if (shownFolder !== givenFolder) window.external.UpdateTitle(shownFolder + '/sheet.svg');
