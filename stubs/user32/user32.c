/* Stand-in for the Windows window calls (user32.dll) that XProcess and XApplication make. Each
   window keeps, under its handle, its show state (the last ShowWindow command) and its rectangle
   (at first 0,0 1024x768, the player's default screen). Nothing is drawn. Built with gcc into
   libuser32.so beside the program (see Assembly-CSharp.csproj). */
#include <stdint.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { intptr_t handle; int show; RECT rect; } Window;

static Window windows[64];
static int count;

static Window *Find(intptr_t handle)
{
	for (int i = 0; i < count; i++) if (windows[i].handle == handle) return &windows[i];
	Window *w = &windows[count < 64 ? count++ : 63];
	w->handle = handle; w->show = 1; w->rect.left = w->rect.top = 0; w->rect.right = 1024; w->rect.bottom = 768;
	return w;
}

/* Returns whether the window was visible (not SW_HIDE) before. */
int ShowWindow(intptr_t hWnd, int nCmdShow)
{
	Window *w = Find(hWnd);
	int was = w->show != 0;
	w->show = nCmdShow;
	return was;
}

/* Nothing is drawn, so there is no front to bring the window to. */
int SetForegroundWindow(intptr_t hWnd) { Find(hWnd); return 1; }

/* Minimized: SW_SHOWMINIMIZED, SW_MINIMIZE, SW_SHOWMINNOACTIVE, SW_FORCEMINIMIZE. */
int IsIconic(intptr_t hWnd)
{
	int show = Find(hWnd)->show;
	return show == 2 || show == 6 || show == 7 || show == 11;
}

/* Flags: SWP_NOSIZE 1, SWP_NOMOVE 2; the Z order is not kept. */
int SetWindowPos(intptr_t hWnd, intptr_t hWndInsertAfter, int x, int y, int cx, int cy, unsigned int uFlags)
{
	RECT *r = &Find(hWnd)->rect;
	int width = r->right - r->left, height = r->bottom - r->top;
	if (!(uFlags & 2)) { r->left = x; r->top = y; }
	if (!(uFlags & 1)) { width = cx; height = cy; }
	r->right = r->left + width; r->bottom = r->top + height;
	return 1;
}

int GetWindowRect(intptr_t hWnd, RECT *rect) { *rect = Find(hWnd)->rect; return 1; }
