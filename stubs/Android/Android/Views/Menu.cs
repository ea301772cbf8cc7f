// Stands in for the menu types of Android.Views in Mono.Android: IMenu, IMenuItem, ISubMenu, and MenuBuilder, the
// plain menu (Android's internal com.android.internal.view.menu.MenuBuilder) that a host hands to the options-menu
// callbacks and that MenuInflater builders fill. Items keep their id, group, order, title, visibility and check state.
using System.Collections.Generic;
using Java.Lang;

namespace Android.Views
{
    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        ICharSequence TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsChecked { get; }
        bool IsEnabled { get; }
        ISubMenu SubMenu { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetEnabled(bool enabled);
    }

    public class MenuBuilder : Object, IMenu
    {
        readonly List<IMenuItem> items = new List<IMenuItem>();

        // Items are kept sorted by order; equal orders keep insertion order, as Android's menus do.
        public IMenuItem Add(int groupId, int itemId, int order, string title) => Insert(new MenuItem(this, groupId, itemId, order, title, null));
        public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
        {
            var sub = new SubMenuBuilder();
            sub.Item = Insert(new MenuItem(this, groupId, itemId, order, title, sub));
            return sub;
        }
        IMenuItem Insert(IMenuItem item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].Order > item.Order) i--;
            items.Insert(i, item);
            return item;
        }

        // Android's findItem looks into sub-menus as well.
        public IMenuItem FindItem(int id)
        {
            foreach (IMenuItem item in items)
            {
                if (item.ItemId == id) return item;
                IMenuItem found = item.SubMenu?.FindItem(id);
                if (found != null) return found;
            }
            return null;
        }
        public IMenuItem GetItem(int index) => items[index];
        public int Size() => items.Count;

        sealed class MenuItem : Object, IMenuItem
        {
            public MenuItem(MenuBuilder menu, int groupId, int itemId, int order, string title, ISubMenu sub)
            {
                GroupId = groupId; ItemId = itemId; Order = order; TitleFormatted = title == null ? null : new String(title); SubMenu = sub;
            }
            public int ItemId { get; }
            public int GroupId { get; }
            public int Order { get; }
            public ICharSequence TitleFormatted { get; }
            public bool IsVisible { get; private set; } = true;
            public bool IsChecked { get; private set; }
            public bool IsEnabled { get; private set; } = true;
            public ISubMenu SubMenu { get; }
            public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
            public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
            public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        }
    }

    public class SubMenuBuilder : MenuBuilder, ISubMenu
    {
        public IMenuItem Item { get; internal set; }
    }
}
