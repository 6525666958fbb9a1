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
        // Null or empty input returns null. Otherwise at least three parts are expected.
        if (string.IsNullOrEmpty(data))
            return null;
        var div = data.Split(SerializeSplit);
        string name = div[0];
        int gender = int.Parse(div[1]);
        SaveCustomizationModel appearance = SaveCustomizationModel.Deserialize(div[2]);
        
        return new AgentData(name, appearance) { gender = (Gender)gender };
    }
}
