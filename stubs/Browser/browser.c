/* Stand-in of the browser page around the museum's WebGL build. There, the scripts' "__Internal"
   OpenNewTab is the JavaScript plug-in src/Plugins/OpenNewTab.jslib, which opens a new tab; here
   the engine stand-in loads this library as "__Internal", and the url is handed back to it. */

typedef void (*open_tab_callback)(const char *url);

static open_tab_callback on_open_tab;

void browser_set_open_tab(open_tab_callback callback)
{
    on_open_tab = callback;
}

void OpenNewTab(const char *url)
{
    if (on_open_tab)
        on_open_tab(url);
}
