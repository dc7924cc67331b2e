/*
 * Keeps the three save models in memory and saves them to PlayerPrefs as encrypted JSON.
 * DataStorage stores each model under its class name, and its Load*Model helpers build and save
 * defaults when no entry exists. DataTable.Init must run first: it creates PlayerModel,
 * InfiModeModel and LevelModeModel in that order in list slots 0 to 2, each loading itself through
 * DataStorage. Later GetModel, SaveModel and ClearInfiModeModel find a model's slot by its type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class BaseModel
{
    /// <summary>
    /// Hook that subclasses override to load their data; the base just returns true.
    /// </summary>
    protected virtual bool OnInit() { return true; }
}


public class DataStorage
{
    public static void LoadPlayerModel(out PlayerModel playerModel)
    {
        // With no stored entry, new PlayerModel(true) fills the static instance with defaults,
        // which is returned and written back so the next load finds it.
        if (!LoadModel<PlayerModel>(out playerModel))
        {
            var model = new PlayerModel(true);
            playerModel = model.GetModel();
            SavePlayerModel(playerModel.GetModel());
        }
    }

    public static void LoadLevelModeModel(out LevelModeModel levelModeModel)
    {
        if (!LoadModel<LevelModeModel>(out levelModeModel))
        {
            var model = new LevelModeModel(true);
            levelModeModel = model.GetModel();
            SaveLevelModeModel(levelModeModel.GetModel());
        }
    }

    public static void LoadInfiModeModel(out InfiModeModel infiModeModel)
    {
        if (!LoadModel<InfiModeModel>(out infiModeModel))
        {

            var model = new InfiModeModel(true);
            infiModeModel = model.GetModel();
            SaveInfiModeModel(infiModeModel.GetModel());
        }
    }



    public static bool LoadModel<T>(out T model) where T : BaseModel
    {
        // The key is the class name, the same name SaveModel writes under; a missing key yields
        // null and false.
        if (PlayerPrefs.HasKey(typeof(T).Name))
        {
            var result = PlayerPrefs.GetString(typeof(T).Name);
            result = EncryptDecipherTool.Decipher(result);
            model = JsonUtility.FromJson(result, typeof(T)) as T;
            return true;
        }
        model = null;
        return false;
    }

    public static void SavePlayerModel(PlayerModel playerModel)
    {
        SaveModel(playerModel);
    }

    public static void SaveLevelModeModel(LevelModeModel levelModeModel)
    {
        SaveModel(levelModeModel);
    }

    public static void SaveInfiModeModel(InfiModeModel infiModeModel)
    {
        SaveModel(infiModeModel);
    }

    public static void SaveModel(BaseModel model)
    {
        // Uses the runtime type, so an object is stored under its own class name, not the declared
        // parameter type.
        var t = model.GetType();
        var result = JsonUtility.ToJson(model);
        result = EncryptDecipherTool.Encrypt(result);
        // Only sets the value; SaveModel<T> in DataTable also calls PlayerPrefs.Save to write it
        // to disk.
        PlayerPrefs.SetString(t.Name, result);
    }
}

public static class DataTable
{
    public static readonly string[] Models = new string[3] { "PlayerModel", "InfiModeModel", "LevelModeModel" };

    /// <summary>
    /// Guards Init so a second call adds no entries; Dictionary.Add would throw on a duplicate
    /// type.
    /// </summary>
    public static bool isInstantiate = false;
    public static Dictionary<System.Type, int> _ModelDictionary = new Dictionary<System.Type, int>();
    public static List<BaseModel> _ModelList = new List<BaseModel>();

    public static void ClearInfiModeModel()
    {
        if(!_ModelDictionary.TryGetValue(typeof(InfiModeModel), out int Index))
        {
            Debug.Log("DataTable Save Model TryGetModel: " + typeof(InfiModeModel).Name + " error");
        }
        // The slot is replaced in place, so the indices in _ModelDictionary stay valid.
        _ModelList.RemoveAt(Index);
        var data = new InfiModeModel(true);
        _ModelList.Insert(Index, data.GetModel());

        SaveAllModel();
    }

    public static void Init()
    {
        if(!isInstantiate)
        {
            // PlayerModel must come first, because building default InfiModeModel data reads it
            // through GetModel<PlayerModel>.
            var data = new PlayerModel(false);
            _ModelList.Add(data.GetModel());
            _ModelDictionary.Add(typeof(PlayerModel), 0);

            var data2 = new InfiModeModel(false);
            _ModelList.Add(data2.GetModel());
            _ModelDictionary.Add(typeof(InfiModeModel), 1);

            var data3 = new LevelModeModel(false);
            _ModelList.Add(data3.GetModel());
            _ModelDictionary.Add(typeof(LevelModeModel), 2);


            isInstantiate = true;
        }
        Debug.Log("DataTable Init suceessful");
    }

    public static T GetModel<T>() where T : BaseModel
    {
        var tableType = typeof(T);
        if(!_ModelDictionary.TryGetValue(tableType, out int Index))
        {
            Debug.Log("DataTable TryGetModel: " + tableType.Name + " error");
        }
        return _ModelList[Index] as T;
    }

    public static void SaveAllModel()
    {
        foreach (var model in _ModelList)
        {
            DataStorage.SaveModel(model);
        }
    }
    public static void SaveModel<T>() where T : BaseModel
    {
        var tableType = typeof(T);
        if (!_ModelDictionary.TryGetValue(tableType, out int Index))
        {
            Debug.Log("DataTable Save Model TryGetModel: " + tableType.Name + " error");
        }
        DataStorage.SaveModel(_ModelList[Index]);
        // Forces PlayerPrefs to disk; SaveAllModel only sets values.
        PlayerPrefs.Save();
    }
}
