/*
 * Loads a level's data from Resources over a series of frames while showing a progress bar, then
 * offers a PLAY button. Update advances a step counter once per frame: it frees unused assets,
 * clears GlobalCode and reads the level's note file, loads prefabs, reads the shared atlas map and
 * the sound clips, then loads one texture atlas per frame from the list the note file named.
 * LoadedNote and Loaded write their results into GlobalCode's shared collections. Any failure
 * stores a message in errorType, which halts the counter and stays on screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LoaderRes : MonoBehaviour {

    #region Заполнение подгружающихся файлов
    /// <summary>
    /// Status text shown in the centre box until loading finishes; a failure overwrites it with the
    /// same message stored in errorType.
    /// </summary>
    private string error = "Load Ceche";
    /// <summary>
    /// Stays empty while loading succeeds; any non-empty value stops Update from advancing
    /// loadIDpos and from loading further atlases.
    /// </summary>
    private string errorType = String.Empty;
    private string Log = String.Empty;
    
    /// <summary>
    /// Filled by LoadedNote from the third file it names; each entry other than a bare "END" is an
    /// atlas path with one trailing character still to drop.
    /// </summary>
    public string[] AtlasNames; //Карта текстур
    private float progress;
    private float progressDraw;
    /// <summary>
    /// Paths read from the note file, used by position: object file, collision map, atlas list.
    /// </summary>
    public List<string> forLoad = new List<string>(); //Файлы для загрузки
    #endregion
    /// <summary>
    /// Current loading step; -1 before the first frame, then advanced by one per frame in Update
    /// until progress reaches 1.
    /// </summary>
    private int loadIDpos = -1;
    /// <summary>
    /// Index into AtlasNames of the next atlas to load, advanced once per frame from step 6 on.
    /// </summary>
    private int loadID;
    // Use this for initialization
    void Start() {
        Resources.UnloadUnusedAssets();

    }

    //Загрузить обьекты
    public void LoadedObj()
    {
        UnityEngine.Object[] objs = Resources.LoadAll("Assets_Packed/Pref",typeof(Transform));
       
        foreach (Transform prefab in objs)
            GlobalCode.objects.Add(prefab);
    }

    //Загрузка файлов
    public void LoadedNote(string filesLoad)
    {
        TextAsset asset;

        //Файл состояния уровня
        asset = (TextAsset)Resources.Load("Assets_Packed/" + filesLoad, typeof(TextAsset));

        if (!asset)
        {
            error = errorType = "Error Load MapFile";
            return;
        }

        // Each line before '\n' must carry one extra final character, which Remove drops; only a
        // line that is exactly "END" is skipped, and an empty line would make Remove throw.
        string[] lines = asset.text.Split('\n');

        foreach (string line in lines)
        {
            if (line != "END")
                forLoad.Add(line.Remove(line.Length - 1));
        }

        //Файл расположения монеток
        GlobalCode.objectsFile = (TextAsset)Resources.Load(forLoad[0], typeof(TextAsset));

        if (!GlobalCode.objectsFile)
        {
            error = errorType = "Error Load ObjectFile";
            return;
        }

        //Карта колизии уровня
        GlobalCode.LevelCollide = (TextAsset)Resources.Load(forLoad[1], typeof(TextAsset));

        if (!GlobalCode.LevelCollide)
        {
            error = errorType = "Error Load LevelFile";
            return;
        }

        //Файл карты текстур
        asset = (TextAsset)Resources.Load(forLoad[2], typeof(TextAsset));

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
        // Loads a texture and a text file stored under the same path. The texture goes into a copy
        // of the SourceMat material, which is added to GlobalCode.materials, and every "Texture"
        // block in the text becomes a TextureAtlas entry pointing at that material's index.
        // Returns -1 if the texture is missing, -2 if the text is missing (the material is already
        // added by then), otherwise the new GlobalCode.Atlas count.
        Texture2D assetsTexture = (Texture2D)Resources.Load(file, typeof(Texture2D));

        if (!assetsTexture)
        {
            return -1;
        }

        Material mat = new Material((Material)Resources.Load("SourceMat", typeof(Material)));

        mat.name = file;

        mat.mainTexture = assetsTexture;

        GlobalCode.materials.Add(mat);

        TextAsset textasset = (TextAsset)Resources.Load(file, typeof(TextAsset));

        if (!textasset)
        {
            return -2;
        }

        string[] lines = textasset.text.Split('\n');

        // The segment after the final '\n' is never read; each other line loses its final
        // character before it is matched.
        for (int a = 0; a < lines.Length - 1; a++)
        {
            string line = lines[a].Remove(lines[a].Length - 1);

            switch (line)
            {
                // A block is four lines: the word Texture, the name, then x,y,width,height, then
                // scale x,y and offset x,y; for example "0,0,0.5,0.5" gives Rect(0,0,0.5,0.5), and
                // "1,1,0.5,0" gives scale (1,1) and offset (0.5,0), both multiplied by
                // GlobalCode.scale_world.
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
                        GlobalCode.Atlas.Add(new TextureAtlas(name, GlobalCode.materials.Count-1,rect,scale*GlobalCode.scale_world,offset* GlobalCode.scale_world));
                        // Skips the three data lines; with the loop's own a++ the scan resumes
                        // right after the block.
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
        // Escape returns to the Menu scene at any step.
        if (Input.GetKey(KeyCode.Escape)) Application.LoadLevel("Menu");

       
            // Step 0 does nothing; each of steps 1 to 5 below runs on exactly one frame.
            if (loadIDpos == -1)
            {
                progress = 0;
                progressDraw = 0;
            }

            if (loadIDpos == 1)
            {
                Resources.UnloadUnusedAssets();

                error = "Load Notes";
            }


            if (loadIDpos == 2)
            {
                // Clears GlobalCode before filling it with this level's data.
                GlobalCode.Clear();
                LoadedNote(GlobalCode.levelLoad);
            }

            if (loadIDpos == 3)
            {
                LoadedObj();

                error = "Load Textures";
            }
            // The shared atlas map loads before the per-level atlases, so its entries come first
            // in GlobalCode.Atlas.
            if (loadIDpos == 4) Loaded("Assets_Packed/AtlasMap");
            if (loadIDpos == 5)
            {
                UnityEngine.Object[] objs = Resources.LoadAll("sounds", typeof(AudioClip));

                for (int a = 0; a < objs.Length; a++)
                {
                    GlobalCode.sounds.Add((AudioClip)objs[a]);
                }
            }
            
            // From step 6 one atlas loads per frame, and this keeps running after the counter
            // stops at 12 until every name is used. errorType is tested first, so a failed
            // LoadedNote, which leaves AtlasNames unset, never reaches AtlasNames.Length.
            if (loadIDpos >= 6 && errorType == string.Empty && loadID < AtlasNames.Length)
            {
                string atlasName = AtlasNames[loadID];

                if (atlasName != "END")
                {
                    atlasName = AtlasNames[loadID].Remove(AtlasNames[loadID].Length - 1);
                    int chek = Loaded(atlasName);
                    // The Atlas count returned for the first listed atlas is kept in
                    // GlobalCode.objectShift.
                    if(loadID == 0) GlobalCode.objectShift = chek;
                    if (chek == -1)     error = errorType = "Error Load Texture";
                    if (chek == -2)     error = errorType = "Error Load Text";
                    
                }


                loadID++;
            }



            // Twelve steps span the bar: at loadIDpos 6 progress is 0.5, and at 12 it reaches 1
            // and the counter stops.
            progress = loadIDpos / 12f;

            // The check on error lets the finish sound play on one frame only; it uses clip 8 of
            // GlobalCode.sounds, so at least nine clips must load.
            if (progressDraw >= 1) { if(error != "Load Finish") GetComponent<AudioSource>().PlayOneShot(GlobalCode.sounds[8]); error = "Load Finish"; }

            if (progress < 1 && errorType == string.Empty)
                loadIDpos++;


        
        // The drawn value closes half the gap each frame; for example, 0 moving toward 0.5 gives
        // 0.25, then 0.375.
        progressDraw += (progress - progressDraw) / 2;

    }
    

    void OnGUI()
    {
        //Прогресс бар
        GUI.Box(new Rect(5, 5, (Screen.width - 10) * progressDraw, 45),(progressDraw*100).ToString());

        // PLAY appears only once the eased bar reaches 1; an error stops the counter below that.
        if (progressDraw >= 1)
        {

            if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 50,300,100), "PLAY"))
            {
                Application.LoadLevel("Level");
            }
        }
        else
        {
            GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 50,300,100), error);
        }
        GUI.Box(new Rect(5, Screen.height - 25,Screen.width - 10,20), Log);
    }
}
