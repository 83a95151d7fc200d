/*
 * Fixes NotifyingItemDataClass to a bool class value and string item data, and adds nothing else.
 */
using BellaLin.Framework.Net5.SpecialTypes;

namespace BellaLin.Framework.WinUI.Viewmodels
{
    public class NotifyingStringItemData : NotifyingItemDataClass<bool, string>
    {
        public NotifyingStringItemData(ItemDataClass<bool, string> itemDataClass) : base(itemDataClass)
        {
        }
    }
}
