using DorveBex.Kekos.CharacterEditorScene.Customization;

public class AgentData {
    /// <summary>
    /// Fields are joined in the order name, gender as a number, appearance.
    /// </summary>
    private const string SerializeSplit = "|";

    public string name;
    public Gender gender;    
    public SaveCustomizationModel appearance;

    public AgentData(string name, SaveCustomizationModel appearance = null)
    {
        this.name = name;
        this.appearance = appearance;
    }

    public string Serialize()
    {
        return name + SerializeSplit + (int)gender + SerializeSplit +  SaveCustomizationModel.Serialize(appearance);
    }

    public static AgentData Deserialize(string data)
    {
        // Null or empty input returns null. Otherwise at least three parts are expected; the last
        // two are the gender and the appearance, so a name may hold the separator.
        if (string.IsNullOrEmpty(data))
            return null;
        var div = data.Split(SerializeSplit);
        string name = string.Join(SerializeSplit, div, 0, div.Length - 2);
        int gender = int.Parse(div[div.Length - 2]);
        SaveCustomizationModel appearance = SaveCustomizationModel.Deserialize(div[div.Length - 1]);
        
        return new AgentData(name, appearance) { gender = (Gender)gender };
    }
}
