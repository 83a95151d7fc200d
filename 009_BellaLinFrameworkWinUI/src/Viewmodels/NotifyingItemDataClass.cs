/*
 * Wraps an ItemDataClass so that writes to its Class and ItemData values go through the wrapper
 * and raise PropertyChanged, which also marks HasChanges. Reads pass straight through to the
 * wrapped instance.
 */
using BellaLin.Framework.Net5.SpecialTypes;

namespace BellaLin.Framework.WinUI.Viewmodels
{
    public class NotifyingItemDataClass<TClass, TItemData> : NotifyingObject
    {
        private readonly ItemDataClass<TClass, TItemData> _itemDataClass;

        public NotifyingItemDataClass(ItemDataClass<TClass, TItemData> itemDataClass)
        {
            _itemDataClass = itemDataClass;
        }

        public TClass Class
        {
            get => _itemDataClass.Class;
            set
            {
                _itemDataClass.Class = value;
                OnPropertyChanged(); // don't bypass changes.
            }
        }

        public TItemData ItemData
        {
            get => _itemDataClass.ItemData;
            set
            {
                // Unlike Class, an equal value is ignored here, so it raises no notification and
                // sets no HasChanges.
                if (Equals(value, _itemDataClass.ItemData)) return;

                _itemDataClass.ItemData = value;
                OnPropertyChanged(); // don't bypass changes.
            }
        }
    }
}
