/*
 * Runs a 10×10 grid puzzle whose level string gives the target state of every square in its first
 * 100 characters and an ordered list of operations after that ('+' lights a square, '-' clears it,
 * '*' toggles it). Start builds the grid, LoadLevelData sets the targets, and InitDues creates one
 * marker per operation and activates the first. In Update, touches drag a rectangle that Select
 * marks, and on release CompleteSelect applies the active operation to the marked squares and
 * moves on to the next marker. Before each operation the grid is copied into Undos so that Undo
 * can go back. After the last operation, CheckFinish compares the grid with the targets and, on a
 * match, shows the congratulation and saves the next level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainPole : MonoBehaviour
{
    /// <summary>
    /// This is the operation applied on release. It becomes none once the last operation is used,
    /// so later drags change nothing.
    /// </summary>
    public SelectMode TSelectMode;
    public GameObject GameObjectKvadrat;
    public GameObject GameObjectDo;
    /// <summary>
    /// This is the index of the active marker. It equals allDues.Length once every operation has
    /// been used.
    /// </summary>
    public int CurrenDoIndex;
    /// <summary>
    /// The array is indexed [column, row]: i sets the x position and j sets the y position.
    /// </summary>
    GameObject[,] allKvodrats;
    GameObject[] allDues;
    /// <summary>
    /// Undos[k] holds the grid as it was just before operation k. There is one slot per operation.
    /// </summary>
    public UndoMatrix[] Undos;

    public Text LevelNumText;

    private Vector3 VecBegin;
    private Vector3 VecEnd;

    public void Start()
    {
        // Reads the saved level, or 0 if nothing has been saved.
        GlobalStatic.TLevel = PlayerPrefs.GetInt("LastLevel", 0);

        LevelNumText.text = GlobalStatic.TLevel.ToString();

        GlobalStatic.InitLevels();

        // Clear calls Start again: the squares and markers of the previous call go first.
        if (allKvodrats != null) foreach (var old in allKvodrats) Destroy(old);
        if (allDues != null) foreach (var old in allDues) Destroy(old);

        allKvodrats = new GameObject[10, 10];
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                // Squares sit 0.5 apart. Square (0,0) is at (-2.24, -1) and square (9,9) is at
                // (2.26, 3.5).
                var pointKv = new Vector3(-2.3f + i/2f + 0.06f, -1f+ j/2f);

                allKvodrats[i, j] = (GameObject) Instantiate(GameObjectKvadrat, pointKv, new Quaternion());
            }
        }

        LoadLevelData();
    }

    /// <summary>
    /// Считывает массив допустимых действий
    /// </summary>
    /// <param name="duesList"></param>
    private void InitDues(string duesList)
    {
        allDues = new GameObject[duesList.Length];

        Undos = new UndoMatrix[duesList.Length];

        for (int i = 0; i < duesList.Length; i++)
        {
            // Markers sit 1 unit apart along y = -2.05, starting at x = -2.05.
            var pointDues = new Vector3(-2.05f + i, -2.05f);
            allDues[i] = (GameObject) Instantiate(GameObjectDo, pointDues, new Quaternion());
            var dues = (DUeScr) allDues[i].GetComponent("DUeScr");
            // A character other than '+', '-' or '*' leaves the marker in its default mode.
            if (duesList.Substring(i, 1) == "+")
                dues.CurrentMode = DUeScr.SelectType.add;
            if (duesList.Substring(i, 1) == "-")
                dues.CurrentMode = DUeScr.SelectType.sub;
            if (duesList.Substring(i, 1) == "*")
                dues.CurrentMode = DUeScr.SelectType.xor;
        }

        //активируем первый
        var firstDues = (DUeScr) allDues[0].GetComponent("DUeScr");
        // At least one operation character is required, since allDues[0] is read here.
        firstDues.Active = true;
      

        // If the first character is not one of the three symbols, TSelectMode keeps its earlier
        // value.
        if (duesList.Substring(0, 1) == "+")
            TSelectMode = SelectMode.add;
        if (duesList.Substring(0, 1) == "-")
            TSelectMode = SelectMode.sub;
        if (duesList.Substring(0, 1) == "*")
            TSelectMode = SelectMode.xor;

        // Stores the starting grid in Undos[0], which is the state Undo returns to for the first
        // operation.
        RecordUndo();
    }

    private void LoadLevelData()
    {
        var level = GlobalStatic.Levels[GlobalStatic.TLevel];


        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                // The targets are stored row by row with row j, so square (3,2) reads character
                // 23.
                var index = j*10 + i;
                var kv = (KvodratSCR) allKvodrats[i, j].GetComponent("KvodratSCR");
                if (level.Substring(index, 1) == "1")
                    kv.NeedOn = true;
                else
                {
                    kv.NeedOn = false;
                }
            }
        }

        // Every character after the first 100 is an operation.
        InitDues(level.Substring(100));
    }

    public void Clear()
    {
        CurrenDoIndex = 0;
        // Start reloads the level saved in PlayerPrefs. After a win, that is already the next
        // level.
        Start();
    }

    public void Undo()
    {
        // At index 0, Undo rebuilds everything through Clear. Clear leaves the index at 0, so the
        // following check returns.
        if (CurrenDoIndex == 0) Clear();

        if (CurrenDoIndex <= 0) return;
        {
            DUeScr currDues;
            // Once every operation is used, the index equals Undos.Length and there is no marker
            // there to deactivate.
            if (CurrenDoIndex <= Undos.Length - 1)
            {
                currDues = (DUeScr) allDues[CurrenDoIndex].GetComponent("DUeScr");
                currDues.Active = false;
            }
            // Steps back one operation and restores the grid saved before it. For example, from
            // index 2 the grid is restored from Undos[1].
            CurrenDoIndex = CurrenDoIndex - 1;

            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    var kv = (KvodratSCR) allKvodrats[i, j].GetComponent("KvodratSCR");
                    kv.IsOn = Undos[CurrenDoIndex].UMatrix[i, j];
                }
            }

            currDues = (DUeScr) allDues[CurrenDoIndex].GetComponent("DUeScr");
            currDues.Active = true;

            // The mode is taken from the marker so the undone operation can be performed again.
            if (currDues.CurrentMode == DUeScr.SelectType.add)
                TSelectMode = SelectMode.add;
            if (currDues.CurrentMode == DUeScr.SelectType.sub)
                TSelectMode = SelectMode.sub;
            if (currDues.CurrentMode == DUeScr.SelectType.xor)
                TSelectMode = SelectMode.xor;
        }
    }

    public void CompleteSelect()
    {
        int kvCounter = 0;
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                var kv = (KvodratSCR) allKvodrats[i, j].GetComponent("KvodratSCR");
                if (kv.selected)
                {
                    kvCounter++;
                    switch (TSelectMode)
                    {
                        case SelectMode.none:
                            break;
                        case SelectMode.add:
                            kv.IsOn = true;
                            break;
                        case SelectMode.sub:
                            kv.IsOn = false;
                            break;
                        case SelectMode.xor:
                            kv.IsOn = !kv.IsOn;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // Every flag is cleared, applied or not, so the next drag starts with nothing
                // selected.
                kv.selected = false;
            }
        }


        // An empty drag, or one after the last operation, uses no operation.
        if (kvCounter > 0 && TSelectMode != SelectMode.none)
        {
            // The click plays only when the Mute object's flag is off. Both objects are looked up
            // by name on every call.
            var msound = (MuteSCR) GameObject.Find("Mute").GetComponent("MuteSCR");
            if (!msound.mute)
            {
                var audio = (AudioSource) GameObject.Find("Click").GetComponent(typeof(AudioSource));
                audio.Play();
            }


            var counter = allDues.Length;
            // When operations remain, the index advances, the mode switches, and a snapshot is
            // stored for the new index. With 3 operations, the first release moves the index from
            // 0 to 1 and fills Undos[1].
            if (CurrenDoIndex < counter - 1)
            {
                var dues = (DUeScr) allDues[CurrenDoIndex].GetComponent("DUeScr");
                dues.Active = false;

                CurrenDoIndex = CurrenDoIndex + 1;
                dues = (DUeScr) allDues[CurrenDoIndex].GetComponent("DUeScr");
                dues.Active = true;


                if (dues.CurrentMode == DUeScr.SelectType.add)
                    TSelectMode = SelectMode.add;
                if (dues.CurrentMode == DUeScr.SelectType.sub)
                    TSelectMode = SelectMode.sub;
                if (dues.CurrentMode == DUeScr.SelectType.xor)
                    TSelectMode = SelectMode.xor;
                RecordUndo();
            }
            else
            {
                // After the last operation, the index passes the end and the mode becomes none.
                // Drags then do nothing until Undo or Clear is used.
                var dues = (DUeScr) allDues[CurrenDoIndex].GetComponent("DUeScr");
                dues.Active = false;
                TSelectMode = SelectMode.none;
                CurrenDoIndex = CurrenDoIndex + 1;
                CheckFinish();
            }
        }
    }

    private void RecordUndo()
    {
        // Overwrites any earlier snapshot at this index, so an operation redone after Undo
        // replaces the old entry.
        Undos[CurrenDoIndex] = new UndoMatrix();
        Undos[CurrenDoIndex].UMatrix = new bool[10,10];
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                var kv = (KvodratSCR) allKvodrats[i, j].GetComponent("KvodratSCR");
                Undos[CurrenDoIndex].UMatrix[i, j] = kv.IsOn;
            }
        }
    }

    private void CheckFinish()
    {
        var counter = 0;
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                var kv = (KvodratSCR) allKvodrats[i, j].GetComponent("KvodratSCR");

                // Counts the squares whose IsOn value differs from NeedOn.
                if (!(kv.IsOn & kv.NeedOn | !kv.IsOn & !kv.NeedOn))
                    counter++;
            }
        }

        if (counter == 0)
        {
            var msound = (MuteSCR)GameObject.Find("Mute").GetComponent("MuteSCR");
            if (!msound.mute)
            {
                var audio = (AudioSource)GameObject.Find("Finish").GetComponent(typeof(AudioSource));
                audio.Play();
            }
          

            // Both the renderer and the collider are enabled, so the congratulation is shown and
            // its collider becomes active.
            var render = (SpriteRenderer) GameObject.Find("Congratulation").GetComponent(typeof(SpriteRenderer));
            render.enabled = true;
            var box = (BoxCollider2D) GameObject.Find("Congratulation").GetComponent(typeof(BoxCollider2D));
            box.enabled = true;

            // Moves to the next level and wraps to 0 after MaxLevel: with MaxLevel 5, level 5 is
            // followed by 0. The value is saved so the next Start loads it.
            GlobalStatic.TLevel = GlobalStatic.TLevel + 1;

            if (GlobalStatic.TLevel > GlobalStatic.MaxLevel)
                GlobalStatic.TLevel = 0;

            PlayerPrefs.SetInt("LastLevel", GlobalStatic.TLevel);
        }
    }

    /// <summary>
    /// Выбирает элементы в рамке Begin,end
    /// </summary>
    public void Select()
    {
        // The corners are saved here and restored at the end. In between, the swaps put Begin at
        // the top-left (smaller x, larger y) and End at the bottom-right, so that later Moved
        // events still start from the original touch point.
        var vbx = VecBegin.x;
        var vby = VecBegin.y;
        var vex = VecEnd.x;
        var vey = VecEnd.y;
        if (VecBegin.x > VecEnd.x)
        {
            var tmpx = VecBegin.x;
            VecBegin.x = VecEnd.x;
            VecEnd.x = tmpx;
        }
        if (VecBegin.y < VecEnd.y)
        {
            var tmpy = VecBegin.y;
            VecBegin.y = VecEnd.y;
            VecEnd.y = tmpy;
        }

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                var kv = (KvodratSCR) allKvodrats[i, j].GetComponent("KvodratSCR");
                kv.selected = false;
                // A square is selected only when its centre lies strictly inside the rectangle.
                if (allKvodrats[i, j].transform.position.x > VecBegin.x)
                    if (allKvodrats[i, j].transform.position.x < VecEnd.x)
                        if (allKvodrats[i, j].transform.position.y < VecBegin.y)
                            if (allKvodrats[i, j].transform.position.y > VecEnd.y)
                                kv.selected = true;
            }
        }
        VecBegin.x = vbx;
        VecBegin.y = vby;
        VecEnd.x = vex;
        VecEnd.y = vey;
    }

    private void Update()
    {


        var touches = Input.touches;
        // Every touch updates the same VecBegin and VecEnd.
        foreach (Touch touch in touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                // The start point is shifted 0.48 screen units left and up before it is converted
                // to world space.
                VecBegin.x = touch.position.x-0.48f;
                VecBegin.y = touch.position.y+0.48f;
                VecBegin = Camera.main.ScreenToWorldPoint(VecBegin);
            }
            if (touch.phase == TouchPhase.Moved)
            {
                VecEnd.x = touch.position.x;
                VecEnd.y = touch.position.y;
                VecEnd = Camera.main.ScreenToWorldPoint(VecEnd);
                Select();
            }
            // Release does not call Select, so CompleteSelect acts on the selection from the last
            // Moved event. A tap with no movement selects nothing.
            if (touch.phase == TouchPhase.Ended)
            {
                VecEnd.x = touch.position.x;
                VecEnd.y = touch.position.y;
                VecEnd = Camera.main.ScreenToWorldPoint(VecEnd);
                CompleteSelect();
            }
        }
    }
}
