/*
 * Runs a touch-driven flipbook editor in which each page holds line strokes, the previous page can
 * be shown beside the current one, and pages can be played back, saved, loaded and exported as a
 * GIF. Update dispatches on the shared static GameState.state to one handler per frame: stop waits
 * for a gesture, draw extends the current stroke, canvasOp pinches and pans, save waits for the
 * thumbnail, and export starts the GIF coroutine. Camera zoom and pan are kept in distance and
 * cameraPosition and written to all three cameras in LateUpdate. PageList, currentPage and cur_p
 * are shared by nearly every method, and currentPage is expected to be PageList[cur_p]. Awake must
 * run before Start so the auxiliary cameras have their aspect and the ad is requested before the
 * first page is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using GoogleMobileAds.Api;

using Vector2 = UnityEngine.Vector2;
using Color = UnityEngine.Color;

using System.Linq;

/// <summary>
/// Public fields are serialized by Unity, so the initial values written here are only defaults that
/// scene data can override.
/// </summary>
public class Painter : MonoBehaviour
{
    //
    // 摄像机相关
    //
    private Camera _mainCamera;
    /// <summary>
    /// Moved by MoveCamera, reset to the origin by ResetScaleAndMove, and copied to all three
    /// cameras every frame in LateUpdate.
    /// </summary>
    private Vector2 cameraPosition = Vector2.zero; // 摄像机位置
    /// <summary>
    /// Used directly as the cameras' field of view in LateUpdate; ScaleCamera keeps it between
    /// minDistance and maxDistance, and ResetScaleAndMove puts it back to 60.
    /// </summary>
    public float distance = 60; // 摄像机摇杆距离
    /// <summary>
    /// A pinch must change the gap between the two fingers by more than this many pixels in one
    /// frame before ScaleCamera runs.
    /// </summary>
    public float thresholdScaler = 10; // 双指缩放阈值
    /// <summary>
    /// Each of the two fingers must move more than this many pixels since the last processed frame
    /// before the view pans.
    /// </summary>
    public float thresholdMove = 0.01f; // 双指移动阈值
    /// <summary>
    /// Zoom step equals the pinch change times this factor times Time.deltaTime; see ScaleCamera
    /// for a worked example.
    /// </summary>
    public float distanceFactor = 0.1f; // 放大、缩小速度
    public float moveFactor = 0.1f; // 摄像机移动速度
    public float maxDistance = 100;
    public float minDistance = 5;
    public float cameraOffset = 1000; // 摄像机偏移
    /// <summary>
    /// Both auxiliary cameras copy the main camera's aspect in Awake and follow cameraPosition,
    /// shifted by the GameInfo camera offsets.
    /// </summary>
    public Camera _currentCamera;
    public Camera _lastCamera;


    //
    // 程序接口
    //
    public RawImage rawImage; // 播放区
    
    /// <summary>
    /// Erasing swaps this colour into line_color, so the eraser draws ordinary strokes in this
    /// colour rather than removing existing lines.
    /// </summary>
    public Color eraser_color; // 橡皮颜色（白色）
    
    
    /// <summary>
    /// Fraction of screen width cut from each side of UIcontainer; Start sets it to 0.03 for the
    /// listed device models.
    /// </summary>
    public float margin = 0f; // UIcontainer左右边界偏移量
    public GameObject text_debug;

    /// <summary>
    /// Hidden just before the save thumbnail is captured and shown again by GameSave once the PNG
    /// exists on disk.
    /// </summary>
    public GameObject uiCanHideContainer; // 全部UI容器

    //
    // 对话框集合
    //
    public GameObject Win_open; // 读档

    //
    // 按钮集合
    //
    public Text Text_Btn_Play;   // 播放按钮文字
    public Text Text_Btn_Erase;  // 擦除按钮文字
    public GameObject Btn_PenColor;   // 颜色调节显示按钮
    public GameObject Btn_EraseSize;  // 橡皮大小按钮
    public GameObject Btn_PlaySpeed;
    public Text Text_Btn_Rec; // 录制
    public Text Text_PageNum;
    public Image image_btn_erase;
    public Image image_btn_play;
    public Image image_btn_cpy;



    //
    // 参数
    //
    public int interval = 120; // 帧播放间隔

    /// <summary>
    /// Width given to each new stroke; it holds the eraser width while eraser mode is on.
    /// </summary>
    public float line_width;  // 画笔大小
    public float eraser_width;  // 橡皮大小
    /// <summary>
    /// Written into the pen scrollbar in Start before OnPenSizeChanged is called.
    /// </summary>
    public float scrollbar_value;  // 滑动条百分比

    /// <summary>
    /// Colour of new strokes; ResetScene restores it from line_color_saved.
    /// </summary>
    public Color line_color;  // 画笔颜色
    private Color line_color_saved; // 保留原始画笔颜色
    /// <summary>
    /// These two fields hold the pen colour and width while the eraser is active, so switching back
    /// restores the exact pen.
    /// </summary>
    private Color line_color_old; // 保留原始画笔颜色
    private float line_width_old;  // 画笔大小
    /// <summary>
    /// Lets ExportGif start the export coroutine only once per export; ExportGifFunc sets it back
    /// when it finishes.
    /// </summary>
    private bool firstIn = true;




    //
    // 组件数据
    //
    public RectTransform UIcontainer;
    public PenColor penColor;

    //
    // 标志位 0：关闭，1：显示
    //
    private bool play_flag;  // 自动播放标志
    /// <summary>
    /// Set by the first copy press and cleared by the second, which pastes.
    /// </summary>
    private bool cpy_flag;  // 批量复制标志
    public bool erase_flag;  // 是否为橡皮标志
    private bool rec_flag;  // 录制标志
    private bool draw_flag;  // 绘画标志
    /// <summary>
    /// Tick counter for UpdateFrame; it keeps its value across play sessions.
    /// </summary>
    private int idx_update;  // 帧计数器
    private int p;
    /// <summary>
    /// Index into PageList of the page being edited or played.
    /// </summary>
    private int cur_p;  // 当前页数
    /// <summary>
    /// Page index last shown in Text_PageNum; Update compares it with cur_p to refresh the label
    /// only on change.
    /// </summary>
    private int last_p;  // 上一次页数
    private bool Tutorial_Started;// 是否教学过了
    /// <summary>
    /// Set by OnBtnSaveClick; GameSave polls for its picName file.
    /// </summary>
    private FileInfo fileInfo;// 保存状态
    /// <summary>
    /// Limits the interstitial to one showing per run of the app.
    /// </summary>
    private bool isAdShowed;
    /// <summary>
    /// True while the tutorial's two extra pages exist; Update deletes them once the tutorial
    /// object is deactivated.
    /// </summary>
    private bool hasTutorial;
    //
    // 数据
    //
    PageObj currentPage;  
    /// <summary>
    /// Ordered pages. Several methods re-add currentPage if it is missing, so it is kept as an
    /// entry of this list.
    /// </summary>
    List<PageObj> PageList;    

    //
    // 程序接口
    //
    MyPlugin myPlugin;

    
    //
    // 缩放参数
    //
    public Text debugText;

    /// <summary>
    /// Tells ScalerAndMoveCam to reseed the old finger positions on the next two-finger frame, so a
    /// gesture never measures against positions left over from an earlier gesture.
    /// </summary>
    private bool m_IsSingleFinger;
    private float maxthresholdScaler;

    // 上一帧获取到的手指位置
    private Vector2 oldPosition1;
    /// <summary>
    /// Finger positions from the last two-finger frame in which a finger moved; they are the
    /// reference for the next frame's deltas.
    /// </summary>
    private Vector2 oldPosition2;
    /// <summary>
    /// Signed change in finger spread for the current frame: positive when the fingers move apart.
    /// ScaleCamera reads it.
    /// </summary>
    private float touchDistance;

    /// <summary>
    /// Page index recorded at the first copy press. It is an index, so if pages are inserted or
    /// deleted before the paste, it refers to whatever page is now at that position.
    /// </summary>
    int sourcePage;

    //
    // 画笔参数
    //
    private LineRenderer lineRenderer;
    /// <summary>
    /// Last sampled world point of the stroke; it is not reset in BeginDrawLine, so the first
    /// vertex of a new stroke appears once the finger is more than 0.0025 from the previous
    /// stroke's last point.
    /// </summary>
    private Vector3 position;
    /// <summary>
    /// Number of vertices already written with SetPosition; GameDraw advances it until it reaches
    /// LengthOfLineRenderer.
    /// </summary>
    private int index;
    /// <summary>
    /// Vertex count given to the current LineRenderer; it grows by one for each accepted sample.
    /// </summary>
    private int LengthOfLineRenderer;

    private float m_LastUpdateShowTime;
    public UIManager uimanager;

    public GameObject tutorial;
    int gifAddFrame = 0;

    /// <summary>
    /// Created and loaded by RequestInterstitial in Awake and shown at most once, from GameSave.
    /// </summary>
    InterstitialAd interstitial;

    string appId = "YOUR_ADMOB_APP_ID";
    string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    // 只允许存档中出现的类型被反序列化
    private sealed class SaveFileBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the type named in the stream and throws SerializationException unless IsAllowed
        /// accepts it, so a save file naming any other type stops deserialization.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Accepts a type recursively: an array is judged by its element type, and List&lt;T&gt; by
        /// each type argument. Beyond those, only types from Painter's own assembly, primitives and
        /// string are accepted. For example, List&lt;float[]&gt; passes, but
        /// Dictionary&lt;string,int&gt; fails because it is neither a List&lt;&gt; nor in this
        /// assembly.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            // IsPrimitive covers types such as int, float and bool, but not decimal or DateTime,
            // so those are rejected.
            if (type.Assembly == typeof(Painter).Assembly || type.IsPrimitive || type == typeof(string))
            {
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments().All(IsAllowed);
            }
            return false;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Asks Unity to render at up to 100 frames per second.
        Application.targetFrameRate = 100;

        // 获取相机
        _mainCamera = GetComponent<Camera>();

        // The auxiliary cameras copy the main camera's aspect before their first render, so all
        // three views have the same shape.
        _lastCamera.aspect = _mainCamera.aspect;
        _currentCamera.aspect = _mainCamera.aspect;

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);

        // Loading starts at launch, so the ad has time to be ready before GameSave checks
        // IsLoaded.
        RequestInterstitial();
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    /// <summary>
    /// Builds the starting state: stop mode, one empty page at index 0, layout margins, pen size,
    /// the first-run message and the plugin bridge.
    /// </summary>
    void Start()
    {
        
        // Update's dispatch begins in GameStop, waiting for the first gesture.
        GameState.state = State.stop;
        // The single empty page makes cur_p = 0 valid from the start.
        PageList = new List<PageObj>();
        currentPage = new PageObj();
        PageList.Add(currentPage);
        m_LastUpdateShowTime = Time.realtimeSinceStartup;
        // 适应不同样式的屏幕
        switch (SystemInfo.deviceModel)
        {
            // Model identifiers matched exactly. Any other model keeps the Inspector margin.
            case "iPhone10,3":
            case "iPhone10,6":
            case "iPhone11,2":
            case "iPhone11,4":
            case "iPhone11,6":
            case "iPhone11,8":
                margin = 0.03f;
                break;
        }

        // With margin 0.03, the anchors span 0.03 to 0.97 of the width, so the UI keeps a 3% inset
        // on each side.
        UIcontainer.anchorMin = new Vector2(margin, 0f);
        UIcontainer.anchorMax = new Vector2(1 - margin, 1f);

        line_color_saved = line_color;

        // The scrollbar value is set first so that OnPenSizeChanged acts on it.
        penColor.scrollbar.value = scrollbar_value;
        penColor.OnPenSizeChanged();

        #region 新手教程

        // Presence of the FirstLogin key marks a repeat launch. On the first launch the localized
        // message is shown and the key is written, so the message appears only once per install.
        if (PlayerPrefs.HasKey("FirstLogin"))
        {
            // 不是第一次打开APP，不执行
            Debug.Log("这不是第一次登录，不执行方法");
            // 打开app时，教学完成
            Tutorial_Started = true;
        }
        else
        {
            Debug.Log("这是第一次打开APP，下面执行教学方法");
            string tutorialMsg = LocalizationManager.GetInstance.GetValue("isTutorial");
            uimanager.MsgBox(tutorialMsg);
            //第一次运行把登录值存储为10
            PlayerPrefs.SetInt("FirstLogin", 10);
            Debug.Log("首次打开数据存储成功，下次可直接调取");

        }
        #endregion

        // 设置屏幕常亮
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The plugin wrapper is given this GameObject's name; ExportGifFunc and Test call through
        // its instance.
        myPlugin = new MyPlugin(gameObject.name);
    }

    

    #region 新手教程
    /// <summary>
    /// Inserts two empty pages after the current one and shows the tutorial object. Insertion is
    /// skipped during playback because OnBtnInsertClick checks play_flag.
    /// </summary>
    public void Tutorial()
    {
        Debug.Log("这里是新手教程程序代码！");
        
        OnBtnInsertClick();
        OnBtnInsertClick();


        // Update sees this together with the tutorial object becoming inactive and deletes two
        // pages, taking whichever page is current at that moment.
        hasTutorial = true;
        tutorial.SetActive(true);

        Tutorial_Started = true;
    }
    #endregion


    public void OnBtnHelpClick()
    {
        uimanager.CloseAllWindow();
        Tutorial();
    }

    /// <summary>
    /// Called by InvokeRepeating every 0.02 s while playing. With idx_update starting at 0 and
    /// interval 120, the first call advances the page, and each later switch happens when the
    /// counter reaches 6 again.
    /// </summary>
    void UpdateFrame()
    {
        // interval / 20 is integer division, so an interval of 130 also gives 6 ticks.
        if (play_flag && idx_update % (interval / 20) == 0)
        {
            // The counter resets to 0 here and the increment below makes it 1, so the next switch
            // comes after exactly interval / 20 calls.
            idx_update = 0;
            // 设置当前帧为关
            PageList[cur_p].page.SetActive(false);
            // 当前帧加一
            cur_p = (cur_p + 1) % PageList.Count;
            // 移动到当前页区域
            MoveToCurrentPageCam(PageList[cur_p]);
            // 设置新的当前帧为开
            PageList[cur_p].page.SetActive(true);
        }
        // The counter advances on every call, including while not playing.
        idx_update += 1;

    }

    // Update is called once per frame
    void Update()
    {
        // Displayed page numbers are 1-based: cur_p 0 shows "1".
        if(cur_p != last_p)
        {
            Text_PageNum.text = (cur_p + 1).ToString();
            last_p = cur_p;
        }

        // Runs once when the tutorial object is closed; deleting the two pages restores the page
        // count from before Tutorial.
        if (hasTutorial && !tutorial.activeSelf)
        {
            hasTutorial = false;
            //删除教程插入的两页
            OnBtnDeleteClick();
            OnBtnDeleteClick();
            
        }
            // Only one handler runs per frame. GamePlay is empty because playback advances through
            // InvokeRepeating rather than Update.
            switch (GameState.state)
        {
            case State.play:
                GamePlay();
                break;
            case State.stop:
                GameStop();
                break;
            case State.save:
                GameSave();
                break;
            case State.draw:
                GameDraw();
                break;
            case State.canvasOp:
                CanvasOp();
                break;
            case State.export:
                ExportGif();
                break;

        }
    }
    
    /// <summary>
    /// Playback is driven by UpdateFrame through InvokeRepeating, so Update does nothing in the
    /// play state.
    /// </summary>
    void GamePlay()
    {

    }
    #region 画图

   /// <summary>
   /// Starts a stroke from the "line" prefab under the current page's object, using the current pen
   /// colour, width and the page's sortingOrder. The vertex counters are zeroed so GameDraw builds
   /// the stroke from its first point.
   /// </summary>
   void BeginDrawLine()
    {
        // GameStop only calls this while one finger is down, so the check holds whenever it is
        // reached from there.
        if (Input.touchCount >= 1)
        {
            // 实例化线
            var obj_init = (GameObject)Instantiate(Resources.Load("line"), currentPage.page.transform, false);
            obj_init.transform.parent = currentPage.page.transform;

            // 设置line属性
            lineRenderer = obj_init.GetComponent<LineRenderer>();
            lineRenderer.startColor = line_color;
            lineRenderer.endColor = line_color;
            lineRenderer.receiveShadows = false;
            lineRenderer.startWidth = line_width;
            lineRenderer.endWidth = line_width;
            // Strokes take the page's sortingOrder, so all lines of a page share one draw layer.
            lineRenderer.sortingOrder = currentPage.sortingOrder;

            // 初始化线的可见顶点数为0，初始化顶点
            LengthOfLineRenderer = 0;
            // AddLine then records the stroke in the page's line list, where FinishDrawLine and
            // DeleteCurrLine expect it as the last entry.
            index = 0;

            // 增加线
            currentPage.AddLine(obj_init);

        }
    }

    /// <summary>
    /// Routes a new gesture. A touch over UI is ignored, one finger that moves starts a stroke and
    /// enters draw, and two fingers enter canvasOp. Three or more fingers do nothing.
    /// </summary>
    void GameStop()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is tested against the UI, so a gesture that begins on a button
            // never draws.
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                draw_flag = false;
            }
            else
            {
                // 当有一个手指按下的时候
                if (Input.touchCount == 1)
                {
                    // Drawing starts on Moved rather than Began, so a tap without movement creates
                    // no stroke.
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        // 画线操作
                        BeginDrawLine();
                        // 进入画线状态
                        GameState.state = State.draw;
                        return;
                    }
                }
                // 当有一个手指按下的时候
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        // Began only arms the reseed flag; the state stays stop until the finger
                        // moves or a second finger arrives.
                        m_IsSingleFinger = true;
                        return;
                    }
                }

                // 当有两个手指按下的时候
                if (Input.touchCount == 2)
                {
                    // Forces ScalerAndMoveCam to take fresh reference positions on its first
                    // frame, so the first delta is not measured from a previous gesture.
                    m_IsSingleFinger = true;

                    GameState.state = State.canvasOp;
                    return;
                }
            }

        }



    }
    #endregion

    /// <summary>
    /// Runs each frame after OnBtnSaveClick until the thumbnail file appears, then restores the UI,
    /// clears the canvas through ResetScene and returns to stop.
    /// </summary>
    void GameSave()
    {
        // ScreenCapture writes the file after the frame renders, so this check may fail for a few
        // frames. It relies on the bare file name landing in persistentDataPath, which is where it
        // goes on mobile players.
        if (File.Exists(Application.persistentDataPath + "/" + fileInfo.picName))
        {
            uiCanHideContainer.SetActive(true);
            ResetScene();
            string successMsg = LocalizationManager.GetInstance.GetValue("saved");
            uimanager.ShowMsg(successMsg);
            // The ad is shown only if it has finished loading; otherwise this save shows no ad and
            // a later save can try again.
            if (!isAdShowed && interstitial.IsLoaded()) {
                isAdShowed = true;
                interstitial.Show();
            }
            GameState.state = State.stop;
        }
    }
    /// <summary>
    /// Update calls this every frame in export state. firstIn lets only the first call start the
    /// coroutine, which then owns the export until it sets firstIn back.
    /// </summary>
    void ExportGif()
    {
        if (firstIn)
        {
            firstIn = false;
            StartCoroutine(ExportGifFunc());
        }
    }


    #region 操作栏
    /// <summary>
    /// Each page has its own commandPool, so undo and redo affect only the page currently shown.
    /// </summary>
    public void OnBtnUndoClick()
    {
        currentPage.commandPool.Undo();
    }

    public void OnBtnRedoClick()
    {
        currentPage.commandPool.Redo();
    }
    #endregion

    #region 画图
    /// <summary>
    /// Brings back the most recently hidden line: it reactivates the last entry of lines_undo and
    /// moves it to the end of lines. lines_undo must not be empty, because index Count - 1 throws
    /// on an empty list.
    /// </summary>
    public void addLineCommandRedo()
    {
        GameObject gobj = currentPage.lines_undo[currentPage.lines_undo.Count - 1];
        gobj.SetActive(true);
        currentPage.lines.Add(gobj);
        currentPage.lines_undo.Remove(gobj);
    }

    /// <summary>
    /// Hides the newest line and moves it onto lines_undo, so redo restores lines in reverse order
    /// of undoing. lines must not be empty.
    /// </summary>
    public void addLineCommandUndo()
    {
        GameObject gobj = currentPage.lines[currentPage.lines.Count - 1];
        gobj.SetActive(false);
        currentPage.lines_undo.Add(gobj);
        currentPage.lines.Remove(gobj);
    }

    /// <summary>
    /// Called when all fingers lift. A stroke with 0 or 1 vertex (a tap or tiny drag) is removed
    /// and destroyed without a command, so undo history never points at it.
    /// </summary>
    void FinishDrawLine()
    {
        // lineRenderer is the stroke begun in BeginDrawLine, so this assumes draw state was
        // entered through GameStop.
        if (lineRenderer.positionCount <= 1) {
            currentPage.lines.Remove(lineRenderer.gameObject);
            Destroy(lineRenderer.gameObject);
        }
        // 增加线
        else
        {
            // A real stroke gets one command whose redo and undo act on the end of the line lists,
            // matching the order in which strokes were added.
            AddLineCommand command = new AddLineCommand(addLineCommandRedo, addLineCommandUndo);
            currentPage.commandPool.Register(command);
            // A new stroke drops the lines waiting for redo from this list; the hidden objects
            // stay inactive under the page.
            currentPage.lines_undo.Clear();
        }
    }

    /// <summary>
    /// Destroys the newest line, which is the stroke just begun. No command is registered for it,
    /// so the page's undo history is unchanged.
    /// </summary>
    void DeleteCurrLine()
    {
        Destroy(currentPage.lines[currentPage.lines.Count - 1]);
        currentPage.lines.RemoveAt(currentPage.lines.Count - 1);
    }
    /// <summary>
    /// Extends the stroke with the first finger's position each frame. Lifting all fingers finishes
    /// the stroke, and a moving second finger discards it and switches to canvas operations.
    /// </summary>
    void GameDraw()
    {
        // 完成画线操作
        if (Input.touchCount == 0)
        {
            // The stroke is finalized before the state changes, so the next GameStop sees a
            // finished page.
            FinishDrawLine();
            GameState.state = State.stop;
            return;
        }

        // 当有两个手指按下的时候
        if (Input.touchCount == 2)
        {
            // 取消画线操作
            if (Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                // A second finger that moves turns the gesture into a pinch or pan, so the partial
                // stroke is thrown away instead of being kept.
                DeleteCurrLine();

                GameState.state = State.canvasOp;
                return;
            }
        }

        // 将屏幕坐标转化为世界坐标
        Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));

        // 画线，每次变换坐标大小超过threshold就画一次，否则为已经画过的位置
        float offsetMag = Vector3.Distance(position, screenPos);
        // New points are recorded only after moving more than 0.0025 world units from the last
        // one. A move of 0.001 keeps the same vertex count, which filters out finger jitter.
        if (offsetMag > 0.0025)
        {
            position = screenPos;
            // 让画线区域增大一次
            LengthOfLineRenderer += 1;
            // positionCount grows by one, and the loop below fills the new slot with the latest
            // point.
            lineRenderer.positionCount = LengthOfLineRenderer;
        }

        // 画出线
        while (index < LengthOfLineRenderer)
        {
            // The count grows by at most one per frame, so this loop normally writes a single
            // vertex.
            lineRenderer.SetPosition(index, position);
            index++;
        }
    }

    #endregion


    #region 操作摄像机
    /// <summary>
    /// Puts the view back to 60 field of view at the origin; LateUpdate applies it in the same
    /// frame.
    /// </summary>
    void ResetScaleAndMove()
    {
        // 初始化相机
        distance = 60;
        // 摇杆处回到中心
        cameraPosition = Vector2.zero;
    }
    
    /// <summary>
    /// Stays in canvasOp while any finger remains down, so lifting one of two fingers does not
    /// start drawing; only lifting all fingers returns to stop.
    /// </summary>
    void CanvasOp()
    {
        if (Input.touchCount == 0)
        {
            GameState.state = State.stop;
            return;
        }

        ScalerAndMoveCam();

    }
    #endregion

    /// <summary>
    /// Unlike the touch path, this sets cameraPosition to the raw axis values instead of adding to
    /// it, and it does not clamp distance.
    /// </summary>
    void UseMouseMoveAndScaleCam()
    {
        distance -= Input.GetAxis("Mouse ScrollWheel");
        cameraPosition = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
    }

    /// <summary>
    /// Handles pinch zoom and two-finger pan. Both fingers' positions are compared with
    /// oldPosition1 and oldPosition2. Zoom uses the change in gap between the fingers, and pan uses
    /// the first finger's delta.
    /// </summary>
    void ScalerAndMoveCam()
    {
        if (Input.touchCount > 1)
        {
            // On the first two-finger frame the references equal the current positions, so the
            // first deltas are zero.
            if (m_IsSingleFinger)
            {
                oldPosition1 = Input.GetTouch(0).position;
                oldPosition2 = Input.GetTouch(1).position;
            }

            // When neither finger moved, the references stay unchanged and nothing happens this
            // frame.
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {

                // 当前帧两个手指触摸点位置
                Vector2 tempPosition1 = Input.GetTouch(0).position;
                Vector2 tempPosition2 = Input.GetTouch(1).position;


                // 当前帧两个手指之间的距离
                float currentTouchDistance = Vector2.Distance(tempPosition1, tempPosition2);

                // 上一帧两个手指之间的距离
                float oldTouchDistance = Vector2.Distance(oldPosition1, oldPosition2);

                // 两指同方向移动的距离
                Vector2 moveDistance1 = tempPosition1 - oldPosition1;
                Vector2 moveDistance2 = tempPosition2 - oldPosition2;


                float mag1 = Vector2.Distance(tempPosition1, oldPosition1);
                float mag2 = Vector2.Distance(tempPosition2, oldPosition2);

                // For example, fingers 200 px apart that move to 230 px apart give touchDistance =
                // 30, which passes the default threshold of 10.
                touchDistance = currentTouchDistance - oldTouchDistance;


                if(Mathf.Abs(touchDistance) > Mathf.Abs(maxthresholdScaler))
                {
                    maxthresholdScaler = touchDistance;
                }

                // Zoom and pan are tested separately, so a single frame can both zoom and pan.
                if (Mathf.Abs(touchDistance) > thresholdScaler)
                {
                    ScaleCamera();
                }
                // Pan needs both fingers to move, and it follows only the first finger's delta.
                if (Mathf.Abs(mag1) > thresholdMove && Mathf.Abs(mag2) > thresholdMove)
                {
                    MoveCamera(moveDistance1);
                }



                // 将此时的两指坐标设置为旧坐标，作为下一帧的参考坐标
                oldPosition1 = tempPosition1;
                oldPosition2 = tempPosition2;


                // Clearing the flag lets the next frames compare against the positions just
                // stored.
                m_IsSingleFinger = false;
            }
        }
    }

    void ScaleCamera()
    {
        // Continuing the example, 30 × 0.1 × 0.02 s = 0.06, so the field of view narrows by 0.06°
        // (zooming in). The clamp keeps it between 5 and 100.
        distance -= touchDistance * distanceFactor * Time.deltaTime;
        distance = Mathf.Clamp(distance, minDistance, maxDistance);
    }

    /// <summary>
    /// Runs after every Update, so zoom and pan changed this frame are applied before rendering.
    /// All three cameras share one field of view and one base position.
    /// </summary>
    void LateUpdate()
    {
        _mainCamera.fieldOfView = distance;        // 设置摄像机变焦
        _currentCamera.fieldOfView = distance;
        _lastCamera.fieldOfView = distance;

        _mainCamera.transform.position = cameraPosition;           // 设置摄像机位置
        // The auxiliary cameras keep fixed offsets from the main camera, so they pan together with
        // it.
        _currentCamera.transform.position = cameraPosition + GameInfo.CurrentCamOffset;
        _lastCamera.transform.position = cameraPosition + GameInfo.LastCamOffset;
    }

    /// <summary>
    /// Screen-pixel movement is scaled into world movement and subtracted, so the drawing follows
    /// the finger. A 50 px drag right with factor 0.1 and deltaTime 0.02 moves the camera 0.1 left.
    /// </summary>
    void MoveCamera(Vector2 vMove)
    {
        Debug.Log(vMove);
        cameraPosition -= vMove * moveFactor * Time.deltaTime;
        Debug.Log(vMove * moveFactor * Time.deltaTime);
    }

    #region 页操作
    /// <summary>
    /// Deactivates every page, including currentPage when it is in the list.
    /// </summary>
    void HideAllPage()
    {
        for (int i = 0; i < PageList.Count; i++)
        {
            PageList[i].page.SetActive(false);
        }
    }

    /// <summary>
    /// Switches rec_flag and the button label between the two texts.
    /// </summary>
    public void OnBtnRecClick()
    {
        Debug.Log("录制");
        if (rec_flag)
        {
            rec_flag = false;
            Text_Btn_Rec.text = "录制";
        }
        else
        {
            rec_flag = true;
            Text_Btn_Rec.text = "停止";
        }

    }


    /// <summary>
    /// Switches between pen and eraser, ignored during playback. The button icon shows the mode the
    /// next press will switch to, and pen colour and width are saved and restored around eraser
    /// mode.
    /// </summary>
    public void OnBtnEraseClick()
    {
        LogCameraAspects();
        // ResetScene relies on this check: it clears play_flag before calling here, so the toggle
        // is not ignored.
        if (!play_flag)
        {
            Debug.Log("擦除");
            if (erase_flag)
            {
                erase_flag = false;
                Btn_PenColor.SetActive(true);
                Btn_EraseSize.SetActive(false);
                image_btn_erase.overrideSprite = Resources.Load("Img/UI/erase", typeof(Sprite)) as Sprite;

                line_color = line_color_old;
                line_width = line_width_old;
            }
            else
            {
                // The order matters: the pen values must be saved before the eraser values
                // overwrite them.
                erase_flag = true;
                Btn_PenColor.SetActive(false);
                Btn_EraseSize.SetActive(true);
                image_btn_erase.overrideSprite = Resources.Load("Img/UI/paint", typeof(Sprite)) as Sprite;

                line_color_old = line_color;
                line_width_old = line_width;
                line_color = eraser_color;
                line_width = eraser_width;
            }
        }
    }
    #endregion

    /// <summary>
    /// Places the previous page at GameInfo.LastPageOffset, the position ShowPage uses for the page
    /// before the current one.
    /// </summary>
    public void MoveToLastPageCam(PageObj pageObj)
    {
        pageObj.page.transform.position = GameInfo.LastPageOffset;
    }

    /// <summary>
    /// Places a page at GameInfo.CurrentPageOffset, the position used for the page being edited or
    /// played.
    /// </summary>
    public void MoveToCurrentPageCam(PageObj pageObj)
    {
        pageObj.page.transform.position = GameInfo.CurrentPageOffset;
    }

    public void MoveToHidePageCam(PageObj pageObj)
    {
        pageObj.page.transform.position = GameInfo.HidePageOffset;
    }

    /// <summary>
    /// Steps back one page, clamped at 0: from page 0 it stays at 0. ShowPage then refreshes which
    /// pages are visible.
    /// </summary>
    public void OnBtnPreviousClick()
    {
        if (!play_flag)
        {
            Debug.Log("上一页");
            cur_p -= 1;
            // The test uses <= rather than <, so reaching 0 also logs the first-page message.
            if (cur_p <= 0)
            {
                cur_p = 0;
                Debug.Log("已经到达第一页");
            }
            ShowPage();
        }
    }
    /// <summary>
    /// Steps forward, clamped to the last index. It never creates a page; OnBtnInsertClick does
    /// that.
    /// </summary>
    public void OnBtnNextClick()
    {
        if (!play_flag)
        {
            Debug.Log("下一页");
            cur_p += 1;
            // With 3 pages and cur_p 2, it stays at 2 and logs the last-page message.
            if (cur_p >= PageList.Count)
            {
                cur_p = PageList.Count - 1;
                Debug.Log("已经到达最后一页");
            }
            ShowPage();
        }
    }
    

    /// <summary>
    /// Shows only the page at indexPage, without the previous page. Export uses it so each
    /// screenshot holds a single frame. It also sets cur_p and currentPage.
    /// </summary>
    void ShowPurePage(int indexPage)
    {
        Debug.Log("ShowPurePage");
        cur_p = indexPage;
        ResetScaleAndMove();
        if (cur_p < PageList.Count)
        {
            // An out-of-range index changes no visibility but still leaves cur_p at that value.
            for (int i = 0; i < PageList.Count; i++)
            {
                if (i != cur_p)
                {
                    PageList[i].page.SetActive(false);
                }
                else
                {
                    currentPage = PageList[cur_p];
                    MoveToCurrentPageCam(currentPage);
                    currentPage.page.SetActive(true);
                }
            }
        }
        else
        {
            Debug.Log("cur_p超出页列表大小");
        }
    }

    /// <summary>
    /// Shows the current page and the page just before it, with the earlier one at LastPageOffset;
    /// all other pages are hidden. With cur_p = 2, page 1 goes to LastPageOffset, page 2 to
    /// CurrentPageOffset, and pages 0 and 3 onward are hidden. At cur_p = 0 there is no previous
    /// page.
    /// </summary>
    void ShowPage()
    {
        Debug.Log("ShowPage");
        ResetScaleAndMove();
        if (cur_p < PageList.Count)
        {
            for (int i = 0; i < PageList.Count; i++)
            {
                // The two ifs below are separate checks, not an else chain; each index matches at
                // most one of the three tests.
                if (i != cur_p && i != cur_p - 1)
                {
                    PageList[i].page.SetActive(false);
                }
                // Only one earlier page is ever visible alongside the current one.
                if (i == cur_p - 1)
                {
                    MoveToLastPageCam(PageList[i]);
                    PageList[i].page.SetActive(true);
                }
                if (i == cur_p)
                {
                    currentPage = PageList[cur_p];
                    MoveToCurrentPageCam(currentPage);
                    currentPage.page.SetActive(true);
                }
            }
        }
        else
        {
            Debug.Log("cur_p超出页列表大小");
        }
    }
   #region 页面操作
    /// <summary>
    /// Adds an empty page right after the current one and makes it current. With 3 pages and cur_p
    /// 1, the new page becomes index 2 and the old page 2 moves to 3.
    /// </summary>
    public void OnBtnInsertClick()
    {


        if (!play_flag)
        {
            Debug.Log("插入");
            // cur_p is advanced first so that it already indexes the new page when it is inserted
            // below.
            cur_p += 1;
            currentPage = new PageObj();
            // cur_p can only reach PageList.Count here, which happens when inserting after the
            // last page, so Add keeps it valid.
            if (cur_p >= PageList.Count)
            {
                PageList.Add(currentPage);
            }
            else
            {
                PageList.Insert(cur_p, currentPage);
                
            }
         
            ShowPage();
        }
    }


    /// <summary>
    /// Removes the current page and moves to the one before it, clamped at 0. Deleting page 0 of 3
    /// leaves the old page 1 as the new page 0 and shows it.
    /// </summary>
    public void OnBtnDeleteClick()
    {
        if (!play_flag)
        {
            Debug.Log("删除");
            // The last remaining page is never removed; it is replaced by a fresh empty page, so
            // PageList always keeps at least one entry.
            if (PageList.Count > 1)
            {
                Destroy(currentPage.page);
                PageList.RemoveAt(cur_p);
                // Moving back keeps cur_p in range after the removal.
                cur_p -= 1;
                if (cur_p <= 0)
                {
                    cur_p = 0;
                }
                currentPage = PageList[cur_p];
                ShowPage();
            }
            else
            {
                // ClearAllPages destroys the page and sets cur_p to 0, so the new page added below
                // is index 0.
                ClearAllPages();
                currentPage = new PageObj();
                PageList.Add(currentPage);
            }
        }
    }
    /// <summary>
    /// Works in two presses: the first remembers the current page index and switches the icon, and
    /// the second pastes that page's lines into the now-current page. Pasting onto the same page
    /// only logs.
    /// </summary>
    public void OnBtnCpyClick()
    {
        if (!play_flag)
        {
            Debug.Log("复制");
            // The copy state persists across page changes, which is what lets the second press
            // happen on another page.
            if (!cpy_flag)
            {
                image_btn_cpy.overrideSprite = Resources.Load("Img/UI/paste", typeof(Sprite)) as Sprite;
                sourcePage = cur_p;
                cpy_flag = true;
            }
            else
            {
                image_btn_cpy.overrideSprite = Resources.Load("Img/UI/copy", typeof(Sprite)) as Sprite;
                // The paste replaces the target page's contents rather than merging them; undo
                // brings the old contents back.
                if (cur_p != sourcePage)
                {
                    Paste(sourcePage);
                    PasteCommand command = new PasteCommand(pasteCommandRedo, pasteCommandUndo);
                    currentPage.commandPool.Register(command);

                    // A new paste drops the pages waiting for redo from this list, as a new stroke
                    // does for lines.
                    currentPage.liness_redo.Clear();
                    currentPage.pages_redo.Clear();
                }
                else 
                {
                    Debug.Log("要粘贴的是当前帧");
                }
                cpy_flag = false;
            }
        }
    }

    /// <summary>
    /// Redoes a paste: the current page object and line list are pushed onto the undo stacks and
    /// hidden, and the top of the redo stacks becomes current. The page and line stacks move in
    /// pairs and must stay the same length.
    /// </summary>
    void pasteCommandRedo()
    {
        currentPage.pages_undo.Add(currentPage.page);
        currentPage.liness_undo.Add(currentPage.lines);
        currentPage.page.SetActive(false);
        currentPage.pages_redo[currentPage.pages_redo.Count - 1].SetActive(true);
        currentPage.page = currentPage.pages_redo[currentPage.pages_redo.Count - 1];
        currentPage.pages_redo.RemoveAt(currentPage.pages_redo.Count - 1);

        currentPage.lines = currentPage.liness_redo[currentPage.liness_redo.Count - 1];
        currentPage.liness_redo.RemoveAt(currentPage.liness_redo.Count - 1);
    }

    /// <summary>
    /// Mirror of pasteCommandRedo: the current contents go onto the redo stacks and the top of the
    /// undo stacks is brought back and shown.
    /// </summary>
    void pasteCommandUndo()
    {
        currentPage.pages_redo.Add(currentPage.page);
        currentPage.liness_redo.Add(currentPage.lines);
        currentPage.page.SetActive(false);
        currentPage.pages_undo[currentPage.pages_undo.Count - 1].SetActive(true);
        currentPage.page = currentPage.pages_undo[currentPage.pages_undo.Count - 1];
        currentPage.pages_undo.RemoveAt(currentPage.pages_undo.Count - 1);

        currentPage.lines = currentPage.liness_undo[currentPage.liness_undo.Count - 1];
        currentPage.liness_undo.RemoveAt(currentPage.liness_undo.Count - 1);
    }

    /// <summary>
    /// Replaces the current page's object with a new one holding clones of every line on page
    /// sPage. The old object and line list go onto the undo stacks so pasteCommandUndo can restore
    /// them.
    /// </summary>
    void Paste(int sPage)
    {

        // 复制撤销操作

        currentPage.pages_undo.Add(currentPage.page);
        // The old object is hidden, not destroyed, so undo can show it again.
        currentPage.liness_undo.Add(currentPage.lines);
        currentPage.page.SetActive(false);


        // 目标帧添加资源操作
        currentPage.lines = new List<GameObject>();
        // The new page object is created at the scene root, active, with the default transform
        // until it is moved below.
        currentPage.page = new GameObject();

        for (int i = 0; i < PageList[sPage].lines.Count; i++)
        {
            // Instantiate copies each source line, including its LineRenderer points, colour and
            // width, so later edits to the source page do not affect the copy.
            GameObject sigLineInstance = Instantiate(PageList[sPage].lines[i], currentPage.page.transform);
            currentPage.AddLine(sigLineInstance);
        }

        // The new object starts at the default position, so it is moved to where the current page
        // is displayed.
        MoveToCurrentPageCam(currentPage);
    }

    #endregion
    /// <summary>
    /// Switches to export state; on the next frame Update calls ExportGif, which starts the export
    /// coroutine.
    /// </summary>
    public void OnBtnExportClick()
    {
        if (!play_flag)
        {
            Debug.Log("导出");
            GameState.state = State.export;
        }
    }
 


    #region 保存、读取和导出GIF
        
    /// <summary>
    /// Exports every page as one GIF through the Android plugin. It waits for the start message to
    /// close, begins the GIF, and for each page shows it alone, captures a screenshot, waits for
    /// the file, hands it to the plugin and deletes it. It then finishes the GIF with the
    /// application context, shows the completion message, and returns to stop on the last page.
    /// </summary>
    IEnumerator ExportGifFunc()
    {
        uimanager.CloseAllWindow();
        uimanager.ShowMsg("开始导出");
        // Waiting here keeps the message box out of the captured frames.
        while (!uimanager.MsgIsClosed())
        {
            yield return 0;
        }
        string outputFn = FileName() + ".gif";

        // The plugin receives the output file name and interval; the int results of these calls
        // are not checked.
        myPlugin.instance.Call<int>("GifStart", outputFn, interval);
        for (int i = 0; i < PageList.Count; i++)
        {
            ShowPurePage(i);
            // The name comes from the clock to the millisecond.
            string inputName = FileName() + ".png";
            string inputFn = Application.persistentDataPath + "/" + inputName;
            ScreenCapture.CaptureScreenshot(inputName);

            // CaptureScreenshot writes after the frame renders, so the coroutine yields one frame
            // per check until the PNG exists.
            while (!File.Exists(inputFn))
            {
                yield return 0;
            }


            // The plugin is passed the full path, while the capture call used only the file name.
            myPlugin.instance.Call<int>("GifAddPng", inputFn);



            if (File.Exists(inputFn))
            {
                File.Delete(inputFn);
            }
        }

        // The application context comes from UnityPlayer's static currentActivity field and is
        // passed to GifFinish.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        myPlugin.instance.Call<int>("GifFinish", context);

        uimanager.ShowMsg("导出完成");

        // Clearing the guard lets a later export start a new coroutine.
        firstIn = true;
        // ShowPurePage left cur_p on the last page, so editing resumes there with the previous
        // page visible again.
        ShowPage();
        GameState.state = State.stop;
    }

    /// <summary>
    /// Copies all pages into the serializable Save model. Each line keeps its points, start and end
    /// colours, and widths; the sortingOrder and page positions are not stored, and LoadSaveFile
    /// rebuilds them.
    /// </summary>
    Save CreateSaveGameObject()
    {
        Save save = new Save();
        // This guarantees the page being edited is included in the save.
        if (!PageList.Contains(currentPage))
        {
            PageList.Add(currentPage);
        }
        for (int i = 0; i < PageList.Count; i++)
        {
            Page page = new Page();
            for (int j = 0; j < PageList[i].lines.Count; j++)
            {
                LineRenderer lr = PageList[i].lines[j].GetComponent<LineRenderer>();
                Line tempLine = new Line();
                // The array is sized from positionCount so GetPositions fills it exactly.
                Vector3[] positions = new Vector3[lr.positionCount];
                lr.GetPositions(positions);
                tempLine.positions = new List<Vector3Serializer>();
                for (int k = 0; k < positions.Length; k++)
                {
                    Vector3Serializer point = new Vector3Serializer();
                    point.x = positions[k].x;
                    point.y = positions[k].y;
                    point.z = positions[k].z;
                    tempLine.positions.Add(point);
                }
                tempLine.startColor.Cl = lr.startColor;
                tempLine.endColor.Cl = lr.endColor;

                tempLine.startWidth = lr.startWidth;
                tempLine.endWidth = lr.endWidth;

                page.lines.Add(tempLine);
            }
            save.pages.Add(page);
        }
        return save;
    }

    /// <summary>
    /// Returns to a fresh editing state after a save: it clears all pages, closes windows, stops
    /// playback, leaves eraser mode, restores the pen colour and icons, and adds one empty page.
    /// </summary>
    void ResetScene() {
        ClearAllPages();
        uimanager.CloseAllWindow();

        // play_flag is cleared before the eraser check because OnBtnEraseClick ignores presses
        // during playback.
        play_flag = false; 
        CancelInvoke("UpdateFrame");
        // Toggling the eraser off also restores line_color_old and line_width_old.
        if (erase_flag)
        {
            OnBtnEraseClick();
        }

        // This runs after the eraser toggle, so the colour from Start wins over the one saved when
        // erasing began.
        line_color = line_color_saved;
        Text_PageNum.gameObject.SetActive(true);

        image_btn_play.overrideSprite = Resources.Load("Img/UI/play", typeof(Sprite)) as Sprite;
        image_btn_erase.overrideSprite = Resources.Load("Img/UI/erase", typeof(Sprite)) as Sprite;

        // ClearAllPages leaves the list empty, so a new page is needed to keep cur_p = 0 valid.
        currentPage = new PageObj();
        PageList.Add(currentPage);

    }



    /// <summary>
    /// Destroys every page object and empties PageList, with cur_p set to 0. Callers must add a new
    /// page afterward, because currentPage still refers to a destroyed object.
    /// </summary>
    void ClearAllPages()
    {
        ResetScaleAndMove();

        // currentPage is added first so its object is destroyed along with the others.
        if (!PageList.Contains(currentPage))
        {
            PageList.Add(currentPage);
        }

        for (int i = 0; i < PageList.Count; i++)
        {
            Destroy(PageList[i].page);
        }
        // The list is emptied after the loop because Destroy is called on each entry's page.
        PageList.Clear();
        cur_p = 0;
    }

    /// <summary>
    /// The clock is read once and zero padded down to the millisecond, so two saves made a frame
    /// apart get different names.
    /// </summary>
    string FileName()
    {
        // Produces "Save" followed by 17 digits: year 4, then month, day, hour, minute and second
        // 2 each, then milliseconds 3.
        return "Save" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
    }

    /// <summary>
    /// Takes a name without extension, deletes its .save and .png files, and rewrites the save list
    /// without the matching entry. Entries are matched by the name plus ".save".
    /// </summary>
    public void DeleteSaveFile(string filename)
    {
        if (File.Exists(Application.persistentDataPath + "/" + filename + ".save"))
        {
            File.Delete(Application.persistentDataPath + "/" + filename + ".save");
        }
        if (File.Exists(Application.persistentDataPath + "/" + filename + ".png"))
        {
            File.Delete(Application.persistentDataPath + "/" + filename + ".png");
        }
        // The list is read through SaveFileBinder, written back whole with the entry removed, and
        // replaces the old file.
        if (File.Exists(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName()))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveFileBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName(), FileMode.Open);
            SaveFile saveFile = (SaveFile)bf.Deserialize(file);
            file.Close();
            
            // RemoveAt shifts later entries down while i still increases, so the entry that
            // follows a removed one is skipped by the comparison.
            for (int i = 0; i < saveFile.fileList.Count; i++)
            {
                if (filename + ".save" == saveFile.fileList[i].fileName)
                {
                    saveFile.fileList.RemoveAt(i);
                }
            }
            file = File.Create(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName());
            bf.Serialize(file, saveFile);
            file.Close();
        }
        else
        {
            FileStream file = File.Create(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName());
            file.Close();
        }
    }

    /// <summary>
    /// Saves in this order: write the .save file, remove any PNG with the same stem, hide the UI,
    /// request the screenshot, add a FileInfo entry to the save list, and switch to save state so
    /// GameSave waits for the PNG before clearing the canvas.
    /// </summary>
    public void OnBtnSaveClick()
    {
        Debug.Log("保存");
        // 创建存储对象
        Save save = CreateSaveGameObject();
        // 进行序列化
        BinaryFormatter bf = new BinaryFormatter();
        // fileInfo stays in the field so GameSave can poll for its picName.
        fileInfo = new FileInfo();
        fileInfo.fileName = FileName() + ".save";
        // FileName is read once, so both files share a stem, for example SaveNNN.save and
        // SaveNNN.png.
        fileInfo.picName = Path.ChangeExtension(fileInfo.fileName, ".png");
        fileInfo.mainVersion = GameInfo._mainVersion;
        fileInfo.subVersion = GameInfo._subVersion;
        fileInfo.releaseNum = GameInfo._releaseNum;
        // The binder is not set yet; it only matters when reading, and serializing does not use
        // it.
        FileStream file = File.Create(Application.persistentDataPath + "/" + fileInfo.fileName);
        bf.Serialize(file, save);
        file.Close();
       
        // A PNG left over under the same name is deleted so GameSave cannot mistake it for the new
        // capture.
        if (File.Exists(Application.persistentDataPath + "/" + fileInfo.picName))
        {
            File.Delete(Application.persistentDataPath + "/" + fileInfo.picName);
        }
        // The UI is hidden before the capture request so the thumbnail shows only the drawing.
        uiCanHideContainer.SetActive(false);
        ScreenCapture.CaptureScreenshot(fileInfo.picName);

        // 如果原来有存储表，就将新的存储文件添加到列表
        if (File.Exists(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName()))
        {
            // The existing list is read, appended to and written back whole.
            bf.Binder = new SaveFileBinder();
            file = File.Open(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName(), FileMode.Open);
            SaveFile saveFile = (SaveFile)bf.Deserialize(file);
            file.Close();
            saveFile.fileList.Add(fileInfo);
            file = File.Create(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName());
            bf.Serialize(file, saveFile);
            file.Close();
        }
        // 如果原来没有存储表，就重新创建一个存储表
        else
        {
            // With no list file yet, a new list holding only this save is created.
            SaveFile list = new SaveFile();
            file = File.Create(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName());
            list.fileList.Add(fileInfo);
            bf.Serialize(file, list);
            file.Close();
        }

        // Changing state last means GameSave begins polling only after every file step above has
        // run.
        GameState.state = State.save;
    }



    /// <summary>
    /// Takes the file name with extension, as stored in FileInfo.fileName. It replaces all pages
    /// with those in the file, rebuilding each line from the "line" prefab, then shows the last
    /// page and closes the open window. If the file is missing, nothing changes.
    /// </summary>
    public void LoadSaveFile(string filename)
    {
        if (File.Exists(Application.persistentDataPath + "/" + filename))
        {
            // Existing pages are destroyed before reading, so loaded pages are not mixed with the
            // current drawing.
            ClearAllPages();

            BinaryFormatter bf = new BinaryFormatter();
            // The binder stops deserialization, with an exception, as soon as the stream names a
            // type outside its allowed set.
            bf.Binder = new SaveFileBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/" + filename, FileMode.Open);
            Save save = (Save)bf.Deserialize(file);
            file.Close();

            for (int i = 0; i < save.pages.Count; i++)
            {
                currentPage = new PageObj();
                for (int j = 0; j < save.pages[i].lines.Count; j++)
                {
                    Vector3[] positions = new Vector3[save.pages[i].lines[j].positions.Count];
                    for (int k = 0; k < save.pages[i].lines[j].positions.Count; k++)
                    {
                        positions[k].x = save.pages[i].lines[j].positions[k].x;
                        positions[k].y = save.pages[i].lines[j].positions[k].y;
                        positions[k].z = save.pages[i].lines[j].positions[k].z;
                    }

                    // Lines are built the same way as in BeginDrawLine, but with the stored
                    // points, widths and colours.
                    var obj_init = (GameObject)Instantiate(Resources.Load("line"), currentPage.page.transform, false);
                    lineRenderer = obj_init.GetComponent<LineRenderer>();

                    lineRenderer.positionCount = positions.Length;
                    lineRenderer.SetPositions(positions);
                    lineRenderer.startWidth = save.pages[i].lines[j].startWidth;
                    lineRenderer.endWidth = save.pages[i].lines[j].endWidth;

                    lineRenderer.startColor = save.pages[i].lines[j].startColor.Cl;
                    lineRenderer.endColor = save.pages[i].lines[j].endColor.Cl;
                    // sortingOrder comes from the new page, which is why it is not stored in the
                    // save.
                    lineRenderer.sortingOrder = currentPage.sortingOrder;

                    // 增加线
                    currentPage.AddLine(obj_init);
                }
                // Each loaded page starts hidden; ShowPage below decides which pages become
                // visible.
                currentPage.page.SetActive(false);
                PageList.Add(currentPage);
            }
            
            // Editing resumes on the last loaded page, with the page before it shown as the
            // previous page.
            cur_p = PageList.Count - 1;
            ShowPage();
            Win_open.SetActive(false);

            Debug.Log("Game Loaded");
        }
        else
        {
            Debug.Log("No game saved!");
        }
    }
    /// <summary>
    /// Reads the save list through the binder, refills the open window with one item per entry in
    /// list order, and shows it. Without a list file it only logs.
    /// </summary>
    public void OnBtnOpenClick()
    {
        Debug.Log("打开");

        if (File.Exists(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName()))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveFileBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/" + GameInfo.GetLatestSaveFileListFileName(), FileMode.Open);
            SaveFile saveFile = (SaveFile)bf.Deserialize(file);
            file.Close();

            WinOpen winOpen = Win_open.GetComponent<WinOpen>();
            winOpen.ClearItem();

            // Items are added in the list's stored order, which is the order the saves were made.
            for(int i = 0 ; i < saveFile.fileList.Count; i++)
            {
                winOpen.AddItem(saveFile.fileList[i]);
            }

            

            uimanager.ShowWindow("Win_Open");
        }
        else
        {
            Debug.Log("No game saved!");
        }
    }

    /// <summary>
    /// Deletes files for as long as GameInfo.SearchSaveFileList returns a name; the loop ends only
    /// when it returns null.
    /// </summary>
    void SaveFileListClear()
    {
        string fileName;
        // Each name is deleted under persistentDataPath.
        while ((fileName = GameInfo.SearchSaveFileList()) != null)
        {
            File.Delete(Application.persistentDataPath + "/" + fileName);
        }
    }
    #endregion

    #region 播放
    /// <summary>
    /// Toggles playback. Starting hides the page number, hides all pages, shows page 0, shows the
    /// speed button, and schedules UpdateFrame. Stopping cancels the schedule and returns to
    /// editing at the page where playback stopped.
    /// </summary>
    public void OnBtnPlayClick()
    {
        Debug.Log("播放");
        ResetScaleAndMove();

        if (!play_flag)
        {
            Text_PageNum.gameObject.SetActive(false);
            image_btn_play.overrideSprite = Resources.Load("Img/UI/stop", typeof(Sprite)) as Sprite;
            // The page before the current one is hidden here because ShowPage may have left it
            // visible.
            if (cur_p >= 1)
            {
                PageList[cur_p - 1].page.SetActive(false);
            }
            currentPage.page.SetActive(false);

            if (!PageList.Contains(currentPage))
            {
                PageList.Add(currentPage);
            }
            // HideAllPage runs after currentPage is ensured in the list, so every page, including
            // that one, starts hidden.
            HideAllPage();
            cur_p = 0;
            MoveToCurrentPageCam(PageList[cur_p]);
            PageList[cur_p].page.SetActive(true);

            uimanager.ShowBtn("Btn_PlaySpeed");


            // The first tick comes after 0.1 s, then one every 0.02 s; UpdateFrame turns these
            // ticks into page changes.
            InvokeRepeating("UpdateFrame", 0.1f, 0.02f);
            play_flag = true;
            GameState.state = State.play;
        }
        else
        {
            Text_PageNum.gameObject.SetActive(true);
            image_btn_play.overrideSprite = Resources.Load("Img/UI/play", typeof(Sprite)) as Sprite;
            // Cancelling by method name stops every repeating invoke of UpdateFrame on this
            // component.
            CancelInvoke("UpdateFrame");
            play_flag = false;
            GameState.state = State.stop;

            uimanager.ShowLastBtn();
            // cur_p is wherever playback stopped, so editing resumes on that page with its
            // previous page visible.
            ShowPage();
        }
    }
    #endregion

    /// <summary>
    /// Calls the plugin's ScreenShotPng method and ignores any result.
    /// </summary>
    public void Test()
    {
        myPlugin.instance.Call("ScreenShotPng");
    }
    /// <summary>
    /// Logs the aspect of all three cameras, which Awake set to the same value; OnBtnEraseClick
    /// calls it on every press.
    /// </summary>
    private void LogCameraAspects()
    {

        Debug.Log(_mainCamera.aspect);

        Debug.Log(_lastCamera.aspect);
        Debug.Log(_currentCamera.aspect);

    }

}
