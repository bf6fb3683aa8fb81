/*
 * Runs a step-by-step assembly on two Spine skeletons, a main one and a guide. Start creates one
 * hidden frame per loaded PartsInfo and calls CombinePartsReady, which shows the next frame,
 * tweens it into place and dims the guide slots for its parts. Each placed part is reported
 * through DrawSkeleton. When the placed count reaches the frame's part count the next frame is
 * readied, and after the last frame the play scene loads. Part numbers tie together child object
 * names, "parts" slots and "p" point slots.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;
using Random = UnityEngine.Random;

public class Combine : MonoBehaviour {
    //애니메이션 이름
    private const byte TWEENDURATION = 1;
    private const float SEMIHIDEVALUE = 0.5f;
    private const byte HIDEVALUE = 0;
    private const byte SHOWVALUE = 2;
    private const float CHECK_DISTANCE = 0.2f;
    private const string MOTIONSCENENAME = "PlayScene";

    private const string COMBINESTARTSOUND = "s_combinestart";
    private const string COMBINESTARTVOICE = "s_combinevoice";
    private const string COMBINENEXTSTEPSOUND = "s_combinenextstep";

    //골격 스파인 애니메이션
    public SkeletonAnimation sk;
    public SkeletonAnimation guideSK;
    public GameObject skipBtn;
    public GameObject settingsBtn;
    public GameSystem.SystemInterface si;

    //파티클
    public ParticleSystem combineParticle;

    /// <summary>
    /// Index of the next frame to show. It is incremented at the end of CombinePartsReady, so it
    /// equals parts.Length once the last frame is up.
    /// </summary>
    private byte partsFrameCount = 0;
    private int partsCount = 0;
    /// <summary>
    /// Parts placed in the current frame, reset to 0 for each new frame and compared with
    /// partsCount.
    /// </summary>
    private byte assemblyCount = 0;

    //파츠 정보 담고있는 배열
    private PartsInfo[] parts;

    //파츠 프레임
    private GameObject[] frames;
    private GameObject currentFrame = null;

    private Vector3 partsRotation;

    // Use this for initialization
    private void Start () {
        InitializeVariable();
        InitializeRunFunction();
    }

    private void InitializeVariable()
    {
        partsRotation = new Vector3();
        parts = si.LoaderManager.DinoParts;
        // One frame per PartsInfo entry, at the same index, so parts[i] describes frames[i].
        frames = new GameObject[parts.Length];

        for (byte i = 0; i < frames.Length; i++)
        {
            frames[i] = Instantiate(parts[i].parts);
            // Copies stay inactive until CombinePartsReady reaches their index.
            frames[i].SetActive(false);
        }
    }

    private void InitializeRunFunction()
    {
        si.PlaySound(COMBINESTARTSOUND);
        si.PlaySound(COMBINESTARTVOICE);
        sk.gameObject.SetActive(true);
        guideSK.gameObject.SetActive(true);
        skipBtn.SetActive(true);
        settingsBtn.SetActive(true);

        CombinePartsReady();
    }

    #region
    //드래그 도중 파츠 체크
    public bool PartsCheck(string name, Vector2 position, out Vector2 getPosition)
    {
        //위치 계산
        Slot slot = sk.skeleton.FindSlot("p" + name);
        // The "p" + name slot must hold a PointAttachment, whose world position is the drop
        // target.
        Vector2 point = (slot.Attachment as PointAttachment).GetWorldPosition(slot.Bone, sk.transform);
        getPosition = point;

        // The squared distance is compared with 0.2, so a drop counts within about 0.447 world
        // units (the square root of 0.2). getPosition is set to the target point either way.
        if (Mathf.Abs((position - point).sqrMagnitude) < CHECK_DISTANCE)
        {
            return true;
        }
        return false;
    }

    public Vector2 PartsLocationGet(string name)
    {
        Slot slot = sk.skeleton.FindSlot("p" + name);
        return (slot.Attachment as PointAttachment).GetWorldPosition(slot.Bone, sk.transform);
    }

    public void CombinedSoundPlay(string soundname)
    {
        si.PlaySound(soundname);
    }

    //파츠와 스켈레톤의 슬롯 세팅
    public void DrawSkeleton(string name)
    {
        DrawShow(sk.skeleton, name);
        DrawHide(guideSK.skeleton, name);
        assemblyCount++;
        // Each call counts once, so only the placement that completes the frame's count advances
        // to the next frame.
        if (partsCount == assemblyCount)
        {
            CombinePartsReady();
        }
    }

    #endregion

    //파츠의 갯수와 교체
    private void CombinePartsReady()
    {
        // After the last frame the next call ends the assembly. With three entries, the fourth
        // call loads the scene and returns.
        if(partsFrameCount == parts.Length)
        {
            si.LoadSceneAfterISAds(MOTIONSCENENAME);
            return;
        }

        // On the first call there is no frame yet, so every slot on both skeletons is hidden. On
        // later calls the finished frame is destroyed and the next-step sound plays.
        if (currentFrame != null)
        {
            si.PlaySound(COMBINENEXTSTEPSOUND);
            Destroy(currentFrame);
        }
        else
        {
            DrawAllHide(sk.skeleton);
            DrawAllHide(guideSK.skeleton);
        }

        //새 프레임 할당 후 위치 조정
        currentFrame = frames[partsFrameCount];
        currentFrame.name = "Parts" + (partsFrameCount + 1);
        currentFrame.SetActive(true);
        // GetPartsNumber also rotates each child part to match its slot, which happens once per
        // frame because each frame is shown once.
        string[] tempArray = GetPartsNumber(currentFrame);
        assemblyCount = 0;
        // Snaps the frame to its start position, then tweens it to its target over one second.
        currentFrame.transform.position = parts[partsFrameCount].originPosition;
        currentFrame.transform.DOMove(parts[partsFrameCount].position, TWEENDURATION);
        DrawSemiHide(guideSK.skeleton, tempArray);
        partsCount = tempArray.Length;

        // Both skeletons move to the same position so the guide stays laid over the main skeleton.
        sk.transform.DOMove(parts[partsFrameCount].skeletonPosition, TWEENDURATION);
        guideSK.transform.DOMove(parts[partsFrameCount].skeletonPosition, TWEENDURATION);
        // Incremented last so every index above refers to the frame being readied.
        partsFrameCount++;
    }
    
    #region 파츠 표시 관련

    private void DrawSemiHide(Skeleton skeleton, string[] partsNumber)
    {
        foreach(var num in partsNumber)
        {
            skeleton.FindSlot("parts" + num).A = SEMIHIDEVALUE;
        }
    }

    private void DrawHide(Skeleton skeleton, string partsNumber)
    {
        skeleton.FindSlot("parts" + partsNumber).A = HIDEVALUE;
    }

    private void DrawShow(Skeleton skeleton, string partsNumber)
    {
        skeleton.FindSlot("parts" + partsNumber).A = SHOWVALUE;
    }

    private void DrawAllHide(Skeleton skeleton)
    {
        foreach(var slot in skeleton.Slots)
        {
            slot.A = HIDEVALUE;
        }
    }

    private void DrawAllSemiHide(Skeleton skeleton)
    {
        foreach(var slot in skeleton.Slots)
        {
            slot.A = SEMIHIDEVALUE;
        }
    }

    private string[] GetPartsNumber(GameObject targetParts)
    {
        // Names of the child MouseDrag objects are taken as part numbers matching the "parts"
        // slots, in the order GetComponentsInChildren returns them.
        MouseDrag[] tempArray = targetParts.GetComponentsInChildren<MouseDrag>();
        string[] result = new string[tempArray.Length];
        for (byte i = 0; i < tempArray.Length; i++)
        {
            PartsRotator(tempArray[i]);
            result[i] = tempArray[i].name;
        }
        return result;
    }

    private void PartsRotator(MouseDrag parts)
    {
        Slot partsSlot = sk.skeleton.FindSlot("parts" + parts.name);

        RegionAttachment attachment = partsSlot.Attachment as RegionAttachment;
        var bone = partsSlot.Bone;

        // Takes the attachment's local x-axis (its rotation scaled by ScaleX) and maps it through
        // the bone's 2x2 world matrix A, B, C, D.
        float cosValue = MathUtils.CosDeg(attachment.Rotation) * attachment.ScaleX;
        float sinValue = MathUtils.SinDeg(attachment.Rotation) * attachment.ScaleX;
        float worldX = bone.A * cosValue + bone.B * sinValue;
        float worldY = bone.C * cosValue + bone.D * sinValue;

        // Atan2 of the mapped axis gives the world angle. For example, rotation 0, ScaleX 1 and an
        // identity bone give worldX 1 and worldY 0, so 0 degrees.
        partsRotation.z = MathUtils.Atan2(worldY, worldX) * MathUtils.RadDeg;

        // Rotate adds to the part's current rotation, and only z is ever set, so x and y stay 0.
        parts.transform.Rotate(partsRotation);
    }
    #endregion
}
