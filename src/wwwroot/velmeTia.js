// velmeTia: the global functions that the components call through IJSRuntime.

// FileUpload, after its first render: a click on #btnfile opens the hidden #fileInput, and files
// dropped on #btnfile go into that input, whose change event InputFile then handles. A drop on a
// disabled input, or one that carries no files (text, say), is ignored.
window.inputFileEvent = function () {
    var zone = document.getElementById("btnfile");
    var input = document.getElementById("fileInput");
    if (!zone || !input || zone.dataset.inputFileEvent) return;
    zone.dataset.inputFileEvent = "1";
    zone.addEventListener("click", function () { input.click(); });
    zone.addEventListener("dragover", function (e) { e.preventDefault(); });
    zone.addEventListener("drop", function (e) {
        e.preventDefault();
        if (input.disabled || !e.dataTransfer.files.length) return;
        input.files = e.dataTransfer.files;
        input.dispatchEvent(new Event("change", { bubbles: true }));
    });
};

// NavMenu and NavMenuItem, before navigating: closes the open navbar collapse.
window.navbarCollapse = function () {
    document.querySelectorAll(".navbar-collapse.show").forEach(function (el) {
        if (window.bootstrap) window.bootstrap.Collapse.getOrCreateInstance(el).hide();
        else el.classList.remove("show");
    });
};

// TreeView: marks or unmarks the row as selected; classes are the row's own colours, which the
// selection replaces while it lasts.
window.selectOrUnselectTreeNode = function (id, classes) {
    var row = document.getElementById(String(id));
    if (!row) return;
    var selected = row.classList.toggle("treeview-selected");
    (classes || "").split(" ").filter(Boolean).forEach(function (c) { row.classList.toggle(c, !selected); });
};

// TreeView's caret: hides or shows the rows with those ids, and flips the caret of row nodeId.
window.hideOrShowTreeNodes = function (nodeId, ids, hide, query) {
    (ids || []).forEach(function (id) {
        var row = document.getElementById(String(id));
        if (row) row.classList.toggle("show", !hide);
    });
    var row = document.getElementById(String(nodeId));
    var caret = row && row.querySelector(".hideIcon");
    if (caret) {
        caret.classList.toggle("fa-caret-right", hide);
        caret.classList.toggle("fa-caret-down", !hide);
    }
};

// TreeView with shouldRender false: puts html into each element with those ids.
window.changeInnerHTML = function (ids, html) {
    (ids || []).forEach(function (id) {
        var el = document.getElementById(String(id));
        if (el) el.innerHTML = html;
    });
};
