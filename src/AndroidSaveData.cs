/// <summary>
/// One cloud save slot on Android: the master save and the save files together.
/// </summary>
[System.Serializable]
public class AndroidSaveData
{
	public SaveData saveData;
	public SaveData saveFiles;
}
