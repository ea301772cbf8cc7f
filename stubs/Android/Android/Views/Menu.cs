// Stands in for the menu types of Android.Views in Mono.Android: IMenu, IMenuItem, ISubMenu, and MenuBuilder, the
// plain menu (Android's internal com.android.internal.view.menu.MenuBuilder) that a host hands to the options-menu
// callbacks and that MenuInflater builders fill. Items keep their id and sub-menu; nothing shows them here.
using System.Collections.Generic;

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
        ISubMenu SubMenu { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetChecked(bool @checked);
    }

    public class MenuBuilder : Java.Lang.Object, IMenu
    {
        readonly List<IMenuItem> items = new List<IMenuItem>();

        // Items are kept in the order they are added (no resource here gives an order).
        public IMenuItem Add(int groupId, int itemId, int order, string title) => Insert(new MenuItem(itemId, null));
        public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
        {
            var sub = new SubMenuBuilder();
            sub.Item = Insert(new MenuItem(itemId, sub));
            return sub;
        }
        IMenuItem Insert(IMenuItem item)
        {
            items.Add(item);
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

        sealed class MenuItem : Java.Lang.Object, IMenuItem
        {
            public MenuItem(int itemId, ISubMenu sub) { ItemId = itemId; SubMenu = sub; }
            public int ItemId { get; }
            public ISubMenu SubMenu { get; }
            public IMenuItem SetVisible(bool visible) => this;
            public IMenuItem SetChecked(bool @checked) => this;
        }
    }

    public class SubMenuBuilder : MenuBuilder, ISubMenu
    {
        public IMenuItem Item { get; internal set; }
    }
}
