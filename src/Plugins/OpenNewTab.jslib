// The museum's WebGL plug-in: the scripts' [DllImport("__Internal")] OpenNewTab(url) opens the
// url in a new browser tab.
mergeInto(LibraryManager.library, {
  OpenNewTab: function (url) {
    window.open(UTF8ToString(url), "_blank");
  },
});
