/* Stand-in for Windows' Comdlg32.dll GetOpenFileName/GetSaveFileName (no dialog here): the chosen path is the one
   STUB_FILEDIALOG_PATH names, written into lpstrFile (UTF-8, as Mono passes the strings); false (cancel) when unset. */
#include <stdlib.h>
#include <string.h>

/* The leading fields of the Win32 OPENFILENAME record, up to nMaxFile. */
struct openfilename
{
    unsigned structSize;
    void *owner, *instance;
    const char *filter;
    char *customFilter;
    unsigned maxCustFilter, filterIndex;
    char *file;
    unsigned maxFile;
};

static int choose(struct openfilename *ofn)
{
    const char *path = getenv("STUB_FILEDIALOG_PATH");
    if (!path || !*path || !ofn || !ofn->file || strlen(path) >= ofn->maxFile)
        return 0;
    strcpy(ofn->file, path);
    return 1;
}

int GetOpenFileName(struct openfilename *ofn)
{
    return choose(ofn);
}

int GetSaveFileName(struct openfilename *ofn)
{
    return choose(ofn);
}
