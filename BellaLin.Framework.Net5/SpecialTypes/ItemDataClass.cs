namespace BellaLin.Framework.Net5.SpecialTypes
{
    /// <summary>A value (Class) with the data that goes with it (ItemData), e.g. a label and its number.</summary>
    public class ItemDataClass<TClass, TItemData>
    {
        public ItemDataClass(TClass @class, TItemData itemData)
        {
            Class = @class;
            ItemData = itemData;
        }

        public TClass Class { get; set; }

        public TItemData ItemData { get; set; }
    }

    public static class ItemDataClass
    {
        public static ItemDataClass<TClass, TItemData> Create<TClass, TItemData>(TClass @class, TItemData itemData) => new(@class, itemData);
    }
}
