/* Stand-in for user32.dll's FindWindow and PostMessage, for Mono runs: Mono's WinForms windows are
   X11 windows, so the programs of the suite find each other by window title and post messages
   through the X server. FindWindow(NULL, title) returns the handle Mono gave the form (the client
   window inside the titled top-level window); PostMessage sends the ClientMessage
   "_SWF_PostMessageAtom" with {hwnd, msg, wParam, lParam}, which Mono's WinForms delivers as a
   posted message. Without a display FindWindow finds nothing. */
#include <string.h>
#include <X11/Xlib.h>

static Window find_titled(Display *dpy, Window w, const char *title)
{
    Window root, parent, *children = NULL, found = 0;
    unsigned int n = 0, i;
    char *name = NULL;

    if (XFetchName(dpy, w, &name) && name)
    {
        if (strcmp(name, title) == 0)
            found = w;
        XFree(name);
    }
    if (!found && XQueryTree(dpy, w, &root, &parent, &children, &n))
    {
        for (i = 0; i < n && !found; i++)
            found = find_titled(dpy, children[i], title);
    }
    if (children)
        XFree(children);
    return found;
}

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    Display *dpy;
    Window w, root, parent, *children = NULL;
    unsigned int n = 0;

    if (!lpWindowName || !(dpy = XOpenDisplay(NULL)))
        return NULL;
    w = find_titled(dpy, DefaultRootWindow(dpy), lpWindowName);
    /* Mono's form handle is the first child of its titled top-level window. */
    if (w && XQueryTree(dpy, w, &root, &parent, &children, &n) && n > 0)
        w = children[0];
    if (children)
        XFree(children);
    XCloseDisplay(dpy);
    return (void *)w;
}

int PostMessage(void *hWnd, unsigned int Msg, int wParam, int lParam)
{
    Display *dpy;
    XEvent ev;
    Status sent;

    if (!hWnd || !(dpy = XOpenDisplay(NULL)))
        return 0;
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.window = (Window)hWnd;
    ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)(Window)hWnd;
    ev.xclient.data.l[1] = Msg;
    ev.xclient.data.l[2] = wParam;
    ev.xclient.data.l[3] = lParam;
    sent = XSendEvent(dpy, (Window)hWnd, False, NoEventMask, &ev);
    XCloseDisplay(dpy);
    return sent != 0;
}
