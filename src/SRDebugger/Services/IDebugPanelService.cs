/*
 * Declares debug panel control: loaded and visible state, a nullable active tab, a visibility
 * event, unloading and opening a tab.
 */
using System;

namespace SRDebugger.Services
{
    public interface IDebugPanelService
    {
        bool IsLoaded { get; }

        bool IsVisible { get; set; }

        DefaultTabs? ActiveTab { get; }

        event Action<IDebugPanelService, bool> VisibilityChanged;

        void Unload();

        void OpenTab(DefaultTabs tab);
    }
}
