using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

//Асинхронная подгрузка
public class Loader : MonoBehaviour
{
    #region Заполнение подгружающихся файлов
    private string error = "Load Ceche";
    private string errorType = String.Empty;
    private string Log = String.Empty;
    /// <summary>
    /// Download started in Start; Update and OnGUI read its error, isDone and progress every frame.
    /// </summary>
    private WWW www;
    /// <summary>
    /// Set from the finished download at step 1; LoadedObj, LoadedNote and Loaded read from it, so
    /// none of them may run earlier.
    /// </summary>
    public AssetBundle assets;
    public string[] AtlasNames; //Карта текстур
    private float progress;
    private float progressDraw;
    public List<string> forLoad = new List<string>(); //Файлы для загрузки
    #endregion
    private int loadIDpos = -1;
    private int loadID;
    // Use this for initialization
    void Start()
    {
        Resources.UnloadUnusedAssets();
        // Unload(true) also releases objects loaded from the previous bundle before the new one is
        // fetched.
        if(GlobalCode.assets)
            GlobalCode.assets.Unload(true);
       
        
        // The bundle name is appended to the base URL held in GlobalCode.
        www = new WWW(GlobalCode.AssetbundleBaseURL + "asset.unity3d");
    }

    //Загрузить обьекты
    public void LoadedObj()
    {
        UnityEngine.Object[] objs = assets.LoadAll(typeof(Transform));
        foreach (Transform prefab in objs)
            GlobalCode.objects.Add(prefab);
    }

    //Загрузка файлов
    public void LoadedNote(string filesLoad)
    {
        TextAsset asset;

        //Файл состояния уровня
        asset = (TextAsset)assets.Load(filesLoad, typeof(TextAsset));

        if (!asset)
        {
            error = errorType = "Error Load MapFile";
            return;
        }

        string[] lines = asset.text.Split('\n');

        foreach (string line in lines)
        {
            if (line != "END")
                forLoad.Add(line.Remove(line.Length - 1));
        }

        //Файл расположения монеток
        GlobalCode.objectsFile = (TextAsset)assets.Load(forLoad[0], typeof(TextAsset));

        // A missing object file or collision map sets errorType but, unlike a missing atlas list,
        // lets the method continue.
        if (!GlobalCode.objectsFile)
        {
            error = errorType = "Error Load ObjectFile";
        }

        //Карта колизии уровня
        GlobalCode.LevelCollide = (TextAsset)assets.Load(forLoad[1], typeof(TextAsset));

        if (!GlobalCode.LevelCollide)
        {
            error = errorType = "Error Load LevelFile";
        }

        //Файл карты текстур
        asset = (TextAsset)assets.Load(forLoad[2], typeof(TextAsset));

        if (asset)
            AtlasNames = asset.text.Split('\n');
        else
        {
            error = errorType = "Error Load AtlasMapFile";
            return;
        }
    }

    //Загрузить файлы уровня
    public int Loaded(string file)
    {
        // The texture and its text description share one name inside the bundle; only the material
        // template comes from Resources.
        Texture2D assetsTexture = (Texture2D)assets.Load(file, typeof(Texture2D));

        if (!assetsTexture)
        {
            return -1;
        }

        Material mat = new Material((Material)Resources.Load("SourceMat", typeof(Material)));

        mat.name = file;

        mat.mainTexture = assetsTexture;

        GlobalCode.materials.Add(mat);

        TextAsset textasset = (TextAsset)assets.Load(file, typeof(TextAsset));

        if (!textasset)
        {
            return -2;
        }

        string[] lines = textasset.text.Split('\n');

        for (int a = 0; a < lines.Length - 1; a++)
        {
            string line = lines[a].Remove(lines[a].Length - 1);

            switch (line)
            {
                case "Texture":
                    {
                        string name = String.Empty;
                        Rect rect = new Rect(0, 0, 1, 1);
                        Vector2 scale = Vector2.zero;
                        Vector2 offset = Vector2.zero;

                        name = lines[a + 1].Remove(lines[a + 1].Length - 1); //Имя текстуры

                        string[] values = lines[a + 2].Split(',');

                        rect.x = float.Parse(values[0], CultureInfo.InvariantCulture); //Координаты
                        rect.y = float.Parse(values[1], CultureInfo.InvariantCulture);
                        rect.width = float.Parse(values[2], CultureInfo.InvariantCulture); //Размер
                        rect.height = float.Parse(values[3], CultureInfo.InvariantCulture);

                        values = lines[a + 3].Split(',');

                        scale.x = float.Parse(values[0], CultureInfo.InvariantCulture); //Установка полей
                        scale.y = float.Parse(values[1], CultureInfo.InvariantCulture);

                        offset.x = float.Parse(values[2], CultureInfo.InvariantCulture);
                        offset.y = float.Parse(values[3], CultureInfo.InvariantCulture);

                        //Добавление элемента атласа
                        GlobalCode.Atlas.Add(new TextureAtlas(name, GlobalCode.materials.Count - 1, rect, scale * GlobalCode.scale_world, offset * GlobalCode.scale_world));
                        a += 3;
                        break;
                    }
            }

        }


        return GlobalCode.Atlas.Count;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape)) Application.LoadLevel("Menu");

        if (www.error == null)
        {
            if (www.isDone) //Загрузка треда
            {
                if (loadIDpos == -1)
                {
                    progress = 0;
                    progressDraw = 0;
                }

                if (loadIDpos == 1)
                {
                    Resources.UnloadUnusedAssets();

                    // Stored in GlobalCode.assets as well, which the next Loader's Start unloads.
                    GlobalCode.assets = assets = www.assetBundle;

                    // The double negation turns each object into a bool through Unity's object
                    // check, so the log shows whether the bundle exists.
                    Log = "Asset load:" + (!!assets).ToString() + ":" + !!www.assetBundle;

                    error = "Load Notes";
                }



                if (loadIDpos == 2)
                {
                    GlobalCode.Clear();
                    error = "Load Objects";
                    LoadedNote(GlobalCode.levelLoad);

                }

                if (loadIDpos == 3)
                {
                    LoadedObj();

                    error = "Load Textures";
                }

                // One atlas per frame from step 4, continuing after the counter stops at 10 until
                // AtlasNames is used up; errorType is checked before AtlasNames is read because a
                // failed LoadedNote can leave it unset.
                if (loadIDpos >= 4 && errorType == string.Empty && loadID < AtlasNames.Length)
                {
                    string atlasName = AtlasNames[loadID];

                    if (atlasName != "END")
                    {
                        atlasName = AtlasNames[loadID].Remove(AtlasNames[loadID].Length - 1);
                        int chek = Loaded(atlasName);
                        if (loadID == 0) GlobalCode.objectShift = chek;
                        if (chek == -1) error = errorType = "Error Load Texture";
                        if (chek == -2) error = errorType = "Error Load Text";

                    }


                    loadID++;
                }



                // Ten steps fill the bar: step 5 gives 0.5, and step 10 gives 1 and ends counting.
                progress = loadIDpos / 10f;

                if (progressDraw >= 1) error = "Load Finish";

                if (progress < 1 && errorType == string.Empty)
                    loadIDpos++;

            }
            else
                progress = www.progress;  //Иначе отображение прогресса
            // Eases the drawn bar halfway toward progress each frame, both during the download and
            // afterwards.
            progressDraw += (progress - progressDraw) / 2;
        }
        else
            error = www.error;
    }

    void OnGUI()
    {
        //Прогресс бар
        GUI.Box(new Rect(5, 5, (Screen.width - 10) * progressDraw, 45), (progressDraw * 100).ToString());

        // PLAY needs both a full eased bar and a finished download.
        if (progressDraw >= 1 && www.isDone)
        {
            if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 50, 300, 100), "PLAY"))
            {
                Application.LoadLevel("Level");
            }
        }
        else
        {
            GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 50, 300, 100), error);
        }
        GUI.Box(new Rect(5, Screen.height - 25, Screen.width - 10, 20), Log);
    }
}
