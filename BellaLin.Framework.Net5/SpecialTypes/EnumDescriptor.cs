using System.Collections.Generic;

namespace BellaLin.Framework.Net5.SpecialTypes
{
    /// <summary>Texts for the values of an enum; a subclass fills them once, on first use.</summary>
    public abstract class EnumDescriptor<TEnum>
    {
        private bool _initialized;

        protected Dictionary<TEnum, string> ItemDictionary { get; } = new Dictionary<TEnum, string>();

        protected List<EnumDescriptionItem<TEnum>> Items { get; } = new List<EnumDescriptionItem<TEnum>>();

        protected abstract void FillDescriptions();

        protected virtual void Initialize()
        {
            FillDescriptions();
            foreach (var item in Items)
                ItemDictionary.TryAdd(item.Value, item.Description);
        }

        /// <summary>The text of the value, or the value's name when it has none.</summary>
        public string GetDescription(TEnum value) => GetDescription(value, value?.ToString());

        public string GetDescription(TEnum value, string defaultValue)
        {
            lock (ItemDictionary)
            {
                if (!_initialized)
                {
                    _initialized = true;
                    Initialize();
                }
                return value != null && ItemDictionary.TryGetValue(value, out var description) ? description : defaultValue;
            }
        }
    }

    public class EnumDescriptionItem<TEnum>
    {
        public EnumDescriptionItem(TEnum value, string description)
        {
            Value = value;
            Description = description;
        }

        public TEnum Value { get; }

        public string Description { get; }
    }
}
