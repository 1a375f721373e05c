/* Stand-in for the two user32.dll calls of the post-install wizard (GetSystemMenu, EnableMenuItem):
   a plain stand-in, not Windows code. Mono draws its own window frames, so there is no system menu
   to grey here; the stand-in keeps each item's state and reports the previous one, as
   EnableMenuItem does (MF_ENABLED 0, MF_GRAYED 1; an item starts enabled). */
#include <stdint.h>

#define MAX_ITEMS 32

static struct { void *menu; uint32_t item; uint32_t state; } items[MAX_ITEMS];
static int itemCount;

/* A window's system menu is named by the window handle itself. */
void *GetSystemMenu(void *hWnd, int bRevert)
{
    return hWnd;
}

int EnableMenuItem(void *hMenu, uint32_t itemId, uint32_t uEnable)
{
    for (int i = 0; i < itemCount; i++)
    {
        if (items[i].menu == hMenu && items[i].item == itemId)
        {
            int previous = (int)items[i].state;
            items[i].state = uEnable;
            return previous;
        }
    }
    if (itemCount < MAX_ITEMS)
    {
        items[itemCount].menu = hMenu;
        items[itemCount].item = itemId;
        items[itemCount].state = uEnable;
        itemCount++;
    }
    return 0;
}
