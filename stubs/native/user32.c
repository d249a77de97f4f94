/*
 * Stand-in for the two calls the program makes into Windows' user32.dll (HotKey.cs):
 * RegisterHotKey and UnregisterHotKey. A hot key is kept registered for its window and id until it
 * is unregistered; as on Windows, a key combination registered under another window or id is refused.
 * No key ever arrives here: no WM_HOTKEY reaches a window (Frmposcashier.ProcessHotkey is what the
 * message would run).
 */
#include <pthread.h>

#define MAX_KEYS 256

struct hot_key { void *hwnd; int id; unsigned mods; unsigned vk; int used; };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct hot_key keys[MAX_KEYS];

int RegisterHotKey(void *hwnd, int id, unsigned mods, unsigned vk)
{
    int i, free_slot = -1;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_KEYS; i++) {
        if (!keys[i].used) {
            if (free_slot < 0)
                free_slot = i;
        } else if (keys[i].mods == mods && keys[i].vk == vk && (keys[i].hwnd != hwnd || keys[i].id != id)) {
            pthread_mutex_unlock(&lock);
            return 0;
        } else if (keys[i].hwnd == hwnd && keys[i].id == id) {
            keys[i].mods = mods;
            keys[i].vk = vk;
            pthread_mutex_unlock(&lock);
            return 1;
        }
    }
    if (free_slot >= 0)
        keys[free_slot] = (struct hot_key){ hwnd, id, mods, vk, 1 };
    pthread_mutex_unlock(&lock);
    return free_slot >= 0;
}

int UnregisterHotKey(void *hwnd, int id)
{
    int i, found = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_KEYS; i++)
        if (keys[i].used && keys[i].hwnd == hwnd && keys[i].id == id) {
            keys[i].used = 0;
            found = 1;
        }
    pthread_mutex_unlock(&lock);
    return found;
}
