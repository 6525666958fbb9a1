/*
 * Holds one chosen item's key, colour index, colour and slider value. The four-argument
 * constructor chains to the three-argument one and then sets the colour.
 */
using System;
using UnityEngine;

namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    /// <summary>
    /// One chosen item: its key (PREFIX_NN_Name), colour and slider value.
    /// </summary>
    [Serializable]
    public class SaveItemInfo
    {
        public string itemKey;
        public int colorIndexSelected;
        public Color colorSelected;
        public float sliderValueSelected;

        /// <summary>
        /// With the three-argument form, colorSelected stays the default Color, with all components
        /// zero.
        /// </summary>
        public SaveItemInfo(string itemKey, Color colorSelected, int colorIndexSelected, float sliderValueSelected)
            : this(itemKey, colorIndexSelected, sliderValueSelected)
        {
            this.colorSelected = colorSelected;
        }

        public SaveItemInfo(string itemKey, int colorIndexSelected, float sliderValueSelected)
        {
            this.itemKey = itemKey;
            this.colorIndexSelected = colorIndexSelected;
            this.sliderValueSelected = sliderValueSelected;
        }
    }
}
