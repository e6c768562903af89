/* Stand-in for Windows' User32.dll MessageBox (no window here): writes the title and the text to stdout and answers
   the button that STUB_MESSAGEBOX_ANSWER names (OK, Cancel, Yes, No; OK when unset). Mono passes the strings as UTF-8. */
#include <stdio.h>
#include <stdlib.h>
#include <strings.h>

int MessageBox(void *owner, const char *text, const char *caption, unsigned type)
{
    const char *names[] = { "OK", "Cancel", "Yes", "No" }, *answer = getenv("STUB_MESSAGEBOX_ANSWER");
    const int ids[] = { 1, 2, 6, 7 };
    int result = 1;
    for (int i = 0; answer && i < 4; i++)
    {
        if (!strcasecmp(answer, names[i]))
            result = ids[i];
    }
    printf("[MessageBox] %s: %s -> %d\n", caption ? caption : "", text ? text : "", result);
    fflush(stdout);
    return result;
}
