/*
 * Copies an agent's name and appearance between the managed AgentData and SaveCustomizationModel
 * objects and fixed-size Fusion structs that can be stored in networked state. Going in, the
 * AgentDataStruct constructor passes the appearance to CustomizationModelStruct, which wraps each
 * of its thirteen item slots in a SaveItemInfoStruct. Going out, the static Convert methods
 * rebuild the managed objects in the reverse order. Face characteristics are not carried in the
 * structs; every converted model gets the same fixed list parsed from a JSON constant.
 */
using System;
using Fusion;
using DorveBex.Kekos.CharacterEditorScene.Customization;

[Serializable]
public struct AgentDataStruct : INetworkStruct
{
    [Networked]
    public NetworkString<_32> name
    {
        get;
        set;
    }
    
    [Networked]
    public CustomizationModelStruct appearance
    {
        get;
        set;
    }
    
    /// <summary>
    /// A null appearance is replaced by a new SaveCustomizationModel before it is copied, because
    /// the nested constructor reads every slot from the model it is given.
    /// </summary>
    public AgentDataStruct(AgentData data)
    {
        name = (NetworkString<_32>)data.name;
        appearance = new CustomizationModelStruct(data.appearance ?? new SaveCustomizationModel());
    }
    
    /// <summary>
    /// The reverse of the constructor: the name becomes a managed string again and the appearance
    /// is rebuilt through CustomizationModelStruct.Convert.
    /// </summary>
    public static AgentData Convert(AgentDataStruct data)
    {
        return new AgentData(
            data.name.ToString(),
            CustomizationModelStruct.Convert(data.appearance)
            );
    }
    
    /// <summary>
    /// Sets only the name, so the appearance is the struct's default value: every slot has an empty
    /// key, colour index 0, an all-zero colour and slider 0.
    /// </summary>
    public static AgentDataStruct Defaults
    {
        get
        {
            return new AgentDataStruct
            {
                name = (NetworkString<_32>)"UNDEFINED"
            };
        }
    }


    
    [Serializable]
    public struct CustomizationModelStruct : INetworkStruct
    {
        [Networked]
        public SaveItemInfoStruct torsoSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct legsSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct feetSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct handsSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct fullTorsoSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct torsoPropSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct hairSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct capSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct glassesSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct eyesSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct skinBaseSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct skinDetailSelected
        {
            get;
            set;
        }

        [Networked]
        public SaveItemInfoStruct eyebrowsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Each slot is copied field by field into its own SaveItemInfoStruct, so data must not be
        /// null; the AgentDataStruct constructor makes sure of this.
        /// </summary>
        public CustomizationModelStruct(SaveCustomizationModel data)
        {
            torsoSelected = new SaveItemInfoStruct(data.torsoSelected);
            legsSelected = new SaveItemInfoStruct(data.legsSelected);
            feetSelected = new SaveItemInfoStruct(data.feetSelected);
            handsSelected = new SaveItemInfoStruct(data.handsSelected);
            fullTorsoSelected = new SaveItemInfoStruct(data.fullTorsoSelected);
            torsoPropSelected = new SaveItemInfoStruct(data.torsoPropSelected);
            hairSelected = new SaveItemInfoStruct(data.hairSelected);
            capSelected = new SaveItemInfoStruct(data.capSelected);
            glassesSelected = new SaveItemInfoStruct(data.glassesSelected);
            eyesSelected = new SaveItemInfoStruct(data.eyesSelected);
            skinBaseSelected = new SaveItemInfoStruct(data.skinBaseSelected);
            skinDetailSelected = new SaveItemInfoStruct(data.skinDetailSelected);
            eyebrowsSelected = new SaveItemInfoStruct(data.eyebrowsSelected);
        }

        /// <summary>
        /// Rebuilds all thirteen slots from the struct. faceCharacteristicsSelected is not read
        /// from data but parsed from the constant JSON on every call. That JSON gives eight
        /// entries, each with colour index 0, opaque black and slider 0.
        /// </summary>
        public static SaveCustomizationModel Convert(CustomizationModelStruct data)
        {
            return new SaveCustomizationModel
            {
                torsoSelected = SaveItemInfoStruct.Convert(data.torsoSelected),
            
                legsSelected = SaveItemInfoStruct.Convert(data.legsSelected),
            
                feetSelected = SaveItemInfoStruct.Convert(data.feetSelected),
            
                handsSelected = SaveItemInfoStruct.Convert(data.handsSelected),
            
                fullTorsoSelected = SaveItemInfoStruct.Convert(data.fullTorsoSelected),
            
                torsoPropSelected = SaveItemInfoStruct.Convert(data.torsoPropSelected),
            
                hairSelected = SaveItemInfoStruct.Convert(data.hairSelected),
            
                capSelected = SaveItemInfoStruct.Convert(data.capSelected),
            
                glassesSelected = SaveItemInfoStruct.Convert(data.glassesSelected),
            
                eyesSelected = SaveItemInfoStruct.Convert(data.eyesSelected),
            
                skinBaseSelected = SaveItemInfoStruct.Convert(data.skinBaseSelected),
            
                skinDetailSelected = SaveItemInfoStruct.Convert(data.skinDetailSelected),
            
                eyebrowsSelected = SaveItemInfoStruct.Convert(data.eyebrowsSelected),
                
                faceCharacteristicsSelected = UnityEngine.JsonUtility.FromJson<JsonArrayWrapper>("{\"MyArray\":[{\"itemKey\":\"FACC_01_NoseShape\",\"colorIndexSelected\":0,\"colorSelected\":{\"r\":0.0,\"g\":0.0,\"b\":0.0,\"a\":1.0},\"sliderValueSelected\":0.0},{\"itemKey\":\"FACC_01_FaceShape\",\"colorIndexSelected\":0,\"colorSelected\":{\"r\":0.0,\"g\":0.0,\"b\":0.0,\"a\":1.0},\"sliderValueSelected\":0.0},{\"itemKey\":\"FACC_01_EyesIn\",\"colorIndexSelected\":0,\"colorSelected\":{\"r\":0.0,\"g\":0.0,\"b\":0.0,\"a\":1.0},\"sliderValueSelected\":0.0},{\"itemKey\":\"FACC_01_EyesSmall\",\"colorIndexSelected\":0,\"colorSelected\":{\"r\":0.0,\"g\":0.0,\"b\":0.0,\"a\":1.0},\"sliderValueSelected\":0.0},{\"itemKey\":\"FACC_01_EyesUp\",\"colorIndexSelected\":0,\"colorSelected\":{\"r\":0.0,\"g\":0.0,\"b\":0.0,\"a\":1.0},\"sliderValueSelected\":0.0},{\"itemKey\":\"FACC_01_Lips\",\"colorIndexSelected\":0,\"colorSelected\":{\"r\":0.0,\"g\":0.0,\"b\":0.0,\"a\":1.0},\"sliderValueSelected\":0.0},{\"itemKey\":\"FACC_01_Ears\",\"colorIndexSelected\":0,\"colorSelected\":{\"r\":0.0,\"g\":0.0,\"b\":0.0,\"a\":1.0},\"sliderValueSelected\":0.0},{\"itemKey\":\"FACC_01_EarsElf\",\"colorIndexSelected\":0,\"colorSelected\":{\"r\":0.0,\"g\":0.0,\"b\":0.0,\"a\":1.0},\"sliderValueSelected\":0.0}]}").MyArray
            };
        }
        
        /// <summary>
        /// JsonUtility cannot parse a bare top-level array, so the list sits in an object field
        /// whose name, MyArray, must match the key in the JSON text.
        /// </summary>
        [Serializable]
        public class JsonArrayWrapper
        {
            public System.Collections.Generic.List<SaveItemInfo> MyArray;
        }
        
        /// <summary>
        /// Holds one selected item: its key, its colour choice and its slider value.
        /// </summary>
        [Serializable]
        public struct SaveItemInfoStruct : INetworkStruct
        {
            [Networked]
            public NetworkString<_32> itemKey
            {
                get;
                set;
            }

            [Networked]
            public int colorIndexSelected
            {
                get;
                set;
            }

            /// <summary>
            /// Color is a value type of four floats, so it can be stored in networked state
            /// directly.
            /// </summary>
            [Networked]
            public UnityEngine.Color colorSelected
            {
                get;
                set;
            }

            [Networked]
            public float sliderValueSelected
            {
                get;
                set;
            }

            public SaveItemInfoStruct(SaveItemInfo data)
            {
                itemKey = (NetworkString<_32>)data.itemKey;
                colorIndexSelected = data.colorIndexSelected;
                colorSelected = data.colorSelected;
                sliderValueSelected = data.sliderValueSelected;
            }
            
            /// <summary>
            /// The SaveItemInfo constructor takes the colour before the colour index, which is the
            /// reverse of the order the fields are declared in here; swapping these arguments would
            /// not compile, since one is a Color and the other an int.
            /// </summary>
            public static SaveItemInfo Convert(SaveItemInfoStruct data)
            {
                return new SaveItemInfo(
                    data.itemKey.ToString(), 
                    data.colorSelected, 
                    data.colorIndexSelected, 
                    data.sliderValueSelected);
            }
        }
    }
}
