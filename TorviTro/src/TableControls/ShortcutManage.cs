/*
 * Supplies one lazily created ShortcutManage, derived from WcsShortcutManage, whose InitItems and
 * UpdateItemsStatus overrides are empty and so register or update no items of their own.
 */
using NorraNor.Views.Common;

namespace TorviTro.Views.TableControls
{
    class ShortcutManage : WcsShortcutManage
    {
        static private ShortcutManage _instance;
        static public ShortcutManage Instance
        {
            get
            {
                // Created on first read and reused afterwards; the private constructor leaves this
                // property as the only way to get an instance.
                if (_instance == null) _instance = new ShortcutManage();
                return _instance;
            }
        }

        private ShortcutManage() : base()
        {
        }

        public override void InitItems()
        {
            
        }

        public override void UpdateItemsStatus()
        {
        }
    }
}
