/* スタブ（stand-in）: user32.dll / kernel32.dll のうち WinAPI クラス（MsgBox）が宣言する関数だけ。
 * Mono には Windows の DLL がないので、SQLServerTask.exe.config の <dllmap> でここにつなぐ。
 * フックは受け取るだけで呼ばない。メッセージボックスは Mono が置く位置に出る。 */
#include <stdint.h>
#include <string.h>

typedef struct { int32_t left, top, right, bottom; } RECT;

intptr_t GetWindowLong(intptr_t hwnd, int32_t index) { return 0; }
intptr_t GetCurrentThreadId(void) { return 0; }
intptr_t SetWindowsHookEx(int32_t id, void *proc, intptr_t module, intptr_t thread) { return 1; }
intptr_t CallNextHookEx(intptr_t hook, int32_t code, intptr_t wparam, intptr_t lparam) { return 0; }
int32_t UnhookWindowsHookEx(intptr_t hook) { return 1; }
int32_t GetWindowRect(intptr_t hwnd, RECT *rect) { memset(rect, 0, sizeof(RECT)); return 0; }
int32_t SetWindowPos(intptr_t hwnd, intptr_t after, int32_t x, int32_t y, int32_t cx, int32_t cy, uint32_t flags) { return 0; }
