/*
 * Runs a rock-paper-scissors battle in which each side has three hearts and the outcome is rolled
 * rather than played. Battle takes the player's hand, rolls the result, derives the enemy hand to
 * match it and starts the player cry animation. After that, each "motionEnd" Spine event advances
 * the BattleState field through player cry, enemy cry, the hit or draw animation started by
 * Result, and finally the heart fade and end-of-round tweens. The fields win, bs, battleState and
 * targetSprite carry the round between these callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using UnityEngine.UI;
using System;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Weights in percent, in the order WIN, LOSE, DRAW as seen by CalculateProbability. Their
    /// running totals are compared with a roll from 0 to 99.
    /// </summary>
    private int[] probability = new int[] { 33, 33, 34 };

    private const byte MAXHEART = 3;
    private const string SKINCHANGECOMMAND = "skinchange";
    private const string STANDMOTION = "BT_stand";
    private const string WINMOTION = "BT_win";
    private const string LOSEMOTION = "BT_lose";
    private const string DRAWMOTION = "BT_draw";
    private const string PLAYERCRYMOTION = "BT_Pcry";
    private const string ENEMYCRYMOTION = "BT_Ecry";
    private const string PLAYDINO = "player";
    private const string ENEMYDINO = "enemy";
    private const string MOTIONEND = "motionEnd";

    private const string BATTLESTARTSOUND = "bt_start";
    private const string BATTLEWINSOUND = "bt_win";
    private const string BATTLEDRAWSOUND = "bt_draw";
    private const string BATTLELOSESOUND = "bt_lose";

    private const float RESULTINVOKETIME = 0.5f;

    public SkeletonAnimation scene; //public으로 안 하면 인스펙터창에 안 보임

    //객체 찾기용
    public GameObject enemyHPBar;
    public GameObject playerHPBar;
    public GameObject resultWindow;

    //버튼 구간
    public Image toMotionButton;
    public UnityEngine.UI.Button[] actionButtons;
    public GameSystem.SystemInterface loader;

    private Skin currentSkin;
    private Skin temp;

    //승리 애니메이션 객체
    public Animator winAnimation;
    public Animator loseAnimator;

    //이미지 할당용
    public Sprite rockImage;
    public Sprite scissorImage;
    public Sprite paperImage;

    //상태 이미지
    public Image playerStateImage;
    public Image enemyStateImage;
    public Image stateBackground;

    /// <summary>
    /// Hearts left. The value before a hit is also the child index of the heart removed from the HP
    /// bar.
    /// </summary>
    private byte enemyState = MAXHEART;
    private byte playerState = MAXHEART;

    private ResultState win;
    private BattleState bs;
    /// <summary>
    /// True from the end of the enemy cry until the heart fade finishes or a draw is handled. While
    /// true, StateOff leaves the buttons disabled.
    /// </summary>
    private bool battleState = false;

    private Image targetSprite;
    private Animator resultAnimator;

    private Origin enemyOrigin;
    private Origin playerOrigin;

    private bool start = false;

    private void Start()
    {
        InitializeVariable();
        InitializeRunFunction();
    }

    private void InitializeVariable()
    {
        playerState = enemyState = MAXHEART;
        scene.Initialize(false);
        scene.AnimationState.Event += HandleEvent;
        scene.GetComponent<MeshRenderer>().sortingLayerName = "Skeleton";
        // Reused across rounds; each "skinchange" event adds a skin's attachments to it.
        currentSkin = new Skin("currentSkin");
        // Snapshots of each hand image's starting layout, so StartPrintTween can reset the image
        // every round after the end tweens have moved or faded it.
        playerOrigin = new Origin
        {
            OriginPos = playerStateImage.rectTransform.anchoredPosition,
            OriginScale = playerStateImage.rectTransform.localScale,
            OriginColor = playerStateImage.color
        };
        enemyOrigin = new Origin
        {
            OriginPos = enemyStateImage.rectTransform.anchoredPosition,
            OriginScale = enemyStateImage.rectTransform.localScale,
            OriginColor = enemyStateImage.color
        };
        start = false;
        bs = BattleState.ENTRANCE;
        // Buttons stay disabled until the entrance animation sends its first "motionEnd".
        EnableButton(start);
    }

    private void InitializeRunFunction()
    {
        Instantiate(loader.LoaderManager.BGSprite);
    }

    //배틀 시작
    public void Battle(int number)
    {
        // Input is ignored once either side has no hearts left.
        if (playerState == 0 || enemyState == 0)
        {
            return;
        }
        // Hand codes: 0 rock, 1 scissors, 2 paper; any other value throws.
        switch (number)
        {
            case 0:
                playerStateImage.sprite = rockImage;
                break;
            case 1:
                playerStateImage.sprite = scissorImage;
                break;
            case 2:
                playerStateImage.sprite = paperImage;
                break;
            default:
                throw new UnityException("사용할 수 없는 명령입니다.");
        }
        // The roll decides the outcome directly: 0 is DRAW, 1 is LOSE, 2 is WIN.
        switch (CalculateProbability())
        {
            case 0:
                win = ResultState.DRAW;
                break;
            case 1:
                win = ResultState.LOSE;
                break;
            default:
                win = ResultState.WIN;
                break;
        }
        // The enemy hand is chosen to produce the rolled outcome. For example, rock (0) with WIN
        // gives scissors.
        enemyStateImage.sprite = EnemyStatePrint(number, win);
        EnableButton(false);
        bs = BattleState.PLAYERCRY;
        StartPrintTween(playerStateImage, playerOrigin);
        scene.AnimationState.SetAnimation(0, PLAYERCRYMOTION, false);
    }

    //타임오버 시 처리
    public void Failed()
    {
        win = ResultState.LOSE;
        Result();
    }

    //확률에 맞게 결과(승리, 무승부, 패배) 리턴
    private int CalculateProbability()
    {
        // Range over ints excludes 100. A roll of 50 passes 33, stops at 66 with i = 1 and returns
        // 1, which is LOSE.
        int randomNumber = UnityEngine.Random.Range(0, 100);
        int resultProbability = 0;

        // The running totals are 33, 66 and 100. This returns Length minus one minus the matching
        // index, so 2, 1 or 0.
        for (byte i = 0; i < probability.Length; i++)
        {
            resultProbability += probability[i];
            if (randomNumber <= resultProbability)
            {
                return probability.Length - 1 - i;
            }
        }
        // Reached only if the weights sum to less than the roll.
        return 2;
    }

    //체력바 처리
    private void Result()
    {
        bs = BattleState.BATTLE;
        if (win == ResultState.WIN)
        {
            // The child index is the heart count before the decrement. From 3 hearts this takes
            // child 3, leaves 2, and plays "BT_win1"; the final hit plays "BT_win3".
            targetSprite = enemyHPBar.transform.GetChild(enemyState).GetComponent<Image>();
            enemyState--;
            scene.AnimationState.SetAnimation(0, WINMOTION + (MAXHEART - enemyState), false);
        }
        else if (win == ResultState.LOSE)
        {
            targetSprite = playerHPBar.transform.GetChild(playerState).GetComponent<Image>();
            playerState--;
            scene.AnimationState.SetAnimation(0, LOSEMOTION + (MAXHEART - playerState), false);
        }
        else
        {
            // A draw changes no hearts and no HP bar image.
            scene.AnimationState.SetAnimation(0, DRAWMOTION, false);
        }
    }

    //버튼 끄기
    private void EnableButton(bool enable)
    {
        foreach (var button in actionButtons)
        {
            button.interactable = enable;
        }
    }

    //스파인 이벤트 처리
    private void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        // Every animation ends with "motionEnd", and bs decides what follows; IDLE falls to
        // default, so nothing happens until the next Battle.
        if(e.Data.Name == MOTIONEND)
        {
            switch (bs)
            {
                case BattleState.ENTRANCE:
                    EnableButton(true);
                    scene.AnimationState.SetAnimation(0, STANDMOTION, true);
                    break;
                case BattleState.PLAYERCRY:
                    Invoke("EnemyTweenStart", RESULTINVOKETIME);
                    // bs changes now so the enemy cry's own "motionEnd" lands in the ENEMYCRY
                    // case.
                    bs = BattleState.ENEMYCRY;
                    break;
                case BattleState.ENEMYCRY:
                    Invoke("Result", RESULTINVOKETIME);
                    // Set before the hit so the StateOff calls from the end tweens leave the
                    // buttons off until InActiveHP.
                    battleState = true;
                    break;
                case BattleState.BATTLE:
                    if (win == ResultState.WIN)
                    {
                        // At zero hearts the round images hide, a result animation opens, and the
                        // continue button fades in a second later.
                        if(enemyState == 0)
                        {
                            StateOff();
                            ResultAnimationRun(winAnimation);
                            Invoke("ButtonTween", 1);
                        }
                        else
                        {
                            loader.PlaySound(BATTLEWINSOUND);
                        }
                        TweenPlay();
                    }
                    else if (win == ResultState.LOSE)
                    {
                        if (playerState == 0)
                        {
                            StateOff();
                            ResultAnimationRun(loseAnimator);
                            Invoke("ButtonTween", 1);
                        }
                        else
                        {
                            loader.PlaySound(BATTLELOSESOUND);
                        }
                        TweenPlay();
                    }
                    else
                    {
                        loader.PlaySound(BATTLEDRAWSOUND);
                        // A draw has no heart fade, so battleState is cleared here instead.
                        // StateOff, called after the shake, then enables the buttons.
                        battleState = false;
                    }

                    // The end tweens and the stand loop run only while both sides still have
                    // hearts.
                    if (playerState != 0 && enemyState != 0)
                    {
                        EndTweenStart();
                        scene.AnimationState.SetAnimation(0, STANDMOTION, true);
                    }
                    break;
                default:
                    break;
            }
        }
        // On a win the enemy skin's attachments are added; on a draw or a loss the player skin's
        // are. The combined skin is then reapplied.
        if(e.Data.Name == SKINCHANGECOMMAND)
        {
            if (win == ResultState.WIN)
            {
                temp = scene.Skeleton.Data.FindSkin(ENEMYDINO);
            }
            else
            {
                temp = scene.Skeleton.Data.FindSkin(PLAYDINO);
            }
            currentSkin.AddAttachments(temp);
            scene.Skeleton.SetSkin(currentSkin);
        }
        // Event names starting with "SE" are played as sounds under the same name.
        if (e.Data.Name.Substring(0, 2) == "SE")
        {
            loader.PlaySound(e.Data.Name);
        }
    }

    //체력 깎는 트윈
    private void TweenPlay()
    {
        // Fades the lost heart to alpha 0 over 0.7 seconds with a Flash ease, so it blinks while
        // fading, then hides it through InActiveHP.
        Tween alphaTween = targetSprite.DOColor(new Color(targetSprite.color.r, targetSprite.color.g, targetSprite.color.b, 0), 0.7f);
        alphaTween.SetEase(Ease.Flash, 10, 1);
        alphaTween.onComplete = InActiveHP;
        alphaTween.Play();
    }

    //체력 깎는 트윈 종료 후 처리
    private void InActiveHP()
    {
        targetSprite.gameObject.SetActive(false);
        battleState = false;
        // battleState is now false, so this always enables the buttons.
        EnableButton(!battleState);
    }

    //결과창 애니메이션 작동
    private void ResultAnimationRun(Animator target)
    {
        // Creates a new copy of the prefab under resultWindow and plays its state named
        // "Animation".
        resultAnimator = Instantiate(target, resultWindow.transform);
        resultWindow.SetActive(true);
        resultAnimator.Play("Animation");
    }

    //버튼 트윈
    private void ButtonTween()
    {
        // The button starts fully transparent, using the RGB of its material color, and then fades
        // to opaque over one second.
        toMotionButton.color = new Color(toMotionButton.material.color.r, toMotionButton.material.color.g, toMotionButton.material.color.b, 0);
        toMotionButton.gameObject.SetActive(true);
        toMotionButton.DOFade(1, 1);
    }

    //적 트윈 시작
    private void EnemyTweenStart()
    {
        scene.AnimationState.SetAnimation(0, ENEMYCRYMOTION, false);
        StartPrintTween(enemyStateImage, enemyOrigin);
    }

    //공통 처리
    private void StartPrintTween(Image target, Origin targetOrigin, TweenCallback onComplete = null)
    {
        // Resets the hand image to its snapshot, makes it transparent, and fades it in over one
        // second. Both callers pass no onComplete.
        target.rectTransform.anchoredPosition = targetOrigin.OriginPos;
        target.rectTransform.localScale = targetOrigin.OriginScale;
        target.color = targetOrigin.OriginColor;
        target.color = new Color(target.color.r, target.color.g, target.color.b, 0);
        target.gameObject.SetActive(true);
        Tween tween = target.DOFade(1, 1);
        tween.onComplete = onComplete;
        loader.PlaySound(BATTLESTARTSOUND);
    }

    //가위바위보 출력
    private Sprite EnemyStatePrint(int playerHand, ResultState result)
    {
        switch (playerHand)
        {
            case 0:
                switch (result)
                {
                    case ResultState.WIN:
                        return scissorImage;
                    case ResultState.DRAW:
                        return rockImage;
                    case ResultState.LOSE:
                        return paperImage;
                    default:
                        throw new UnityException("불가");
                }
            case 1:
                switch(result)
                {
                    case ResultState.WIN:
                        return paperImage;
                    case ResultState.DRAW:
                        return scissorImage;
                    case ResultState.LOSE:
                        return rockImage;
                    default:
                        throw new UnityException("불가");
                }
            case 2:
                switch (result)
                {
                    case ResultState.WIN:
                        return rockImage;
                    case ResultState.DRAW:
                        return paperImage;
                    case ResultState.LOSE:
                        return scissorImage;
                    default:
                        throw new UnityException("불가");
                }
            default:
                throw new UnityException("불가");
        }
    }

    //승리 연출
    private void EndTweenStart()
    {
        // The winner's image slides to x 0 and the loser's fades out and then calls StateOff. On a
        // draw both images shake, and each shake calls StateOff.
        switch(win)
        {
            case ResultState.WIN:
                TweenRunner(playerStateImage, ResultState.WIN);
                TweenRunner(enemyStateImage, ResultState.LOSE);
                break;
            case ResultState.DRAW:
                TweenRunner(playerStateImage, ResultState.DRAW);
                TweenRunner(enemyStateImage, ResultState.DRAW);
                break;
            case ResultState.LOSE:
                TweenRunner(playerStateImage, ResultState.LOSE);
                TweenRunner(enemyStateImage, ResultState.WIN);
                break;
            default:
                throw new UnityException("불가능한 명령입니다.");
        }
    }

    //승리 연출
    private void TweenRunner(Image target, ResultState state)
    {
        switch (state)
        {
            case ResultState.WIN:
                target.rectTransform.DOAnchorPosX(0, 1);
                break;
            case ResultState.DRAW:
                StartCoroutine(Shake(0.5f, 2, target.rectTransform, StateOff));
                break;
            case ResultState.LOSE:
                Tween alphaTween = target.DOFade(0, 1);
                alphaTween.onComplete = StateOff;
                break;
            default:
                throw new UnityException("잘못된 판정입니다.");
        }
    }

    //무승부 연출
    private IEnumerator Shake(float duration, float magnitude, RectTransform target, OnComplete onComplete = null)
    {
        Vector2 originalPosition = target.anchoredPosition;
        float elapsed = 0.0f;
        while (elapsed < duration)
        {
            // Each frame picks an x within magnitude of the current position rather than the
            // starting one, so the image can drift until it is restored below.
            float x = UnityEngine.Random.Range(target.anchoredPosition.x - magnitude, target.anchoredPosition.x + magnitude);
            target.anchoredPosition = new Vector2(x, target.anchoredPosition.y);
            elapsed += Time.deltaTime;

            // Yielding 0 waits one frame, like null.
            yield return 0;
        }
        target.anchoredPosition = originalPosition;
        yield return null;
        // Runs one frame after the position is restored.
        onComplete?.Invoke();
    }

    //미사용
    private void ReturnToOrigin()
    {
        Tween alphaTween = stateBackground.DOColor(Color.white, 1);
        alphaTween.onComplete = StateOff;
    }

    //승자 승패 연출 종료 후 처리
    private void StateOff()
    {
        playerStateImage.gameObject.SetActive(false);
        enemyStateImage.gameObject.SetActive(false);
        // Buttons come back only when no heart fade is pending, and IDLE makes later "motionEnd"
        // events do nothing until the next Battle.
        EnableButton(!battleState);
        bs = BattleState.IDLE;
    }

    private delegate void OnComplete();

    /// <summary>
    /// Starting position, scale and color of a hand image, captured once in InitializeVariable.
    /// </summary>
    private struct Origin
    {
        public Vector2 OriginPos { get; set; }
        public Vector2 OriginScale { get; set; }
        public Color OriginColor { get; set; }
    }

    //배틀 진행 상황 파악용
    private enum ResultState
    {
        WIN, DRAW, LOSE
    }

    /// <summary>
    /// Stages of a round, advanced in HandleEvent on each "motionEnd".
    /// </summary>
    private enum BattleState
    {
        ENTRANCE, IDLE, PLAYERCRY, ENEMYCRY, BATTLE
    }
}
