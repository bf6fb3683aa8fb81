/*
 * Stores inspector-configured assets for each dino and exposes the assets of one selected dino to
 * other scripts. Awake creates the two sprite dictionaries and then loads the default dino.
 * LoadData finds the DinoInfo with the requested name, copies its assets into the public
 * properties and rebuilds the normal and arousal image dictionaries. AutoRegisterImages and
 * AutoRegister then push the loaded sprites and skeleton data onto scene objects, so they reflect
 * whichever dino the last LoadData selected.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GameSystem
{
    /// <summary>
    /// Inspector data for one selectable dino. A btPosition of zero means skeletons keep their
    /// scene position in the battle field.
    /// </summary>
    [System.Serializable]
    public class DinoInfo
    {
        public string dinoName;
        public string enemyName;
        [SerializeField]
        public SkeletonDataAsset caseBoxDataAsset;
        [SerializeField]
        public SkeletonDataAsset dinoSkeletonData;
        public PartsInfo[] parts;
        public DinoButtonImageSet images;
        public Sprite battlePlayerInfoSprite;
        public Sprite battleEnemyInfoSprite;
        public GameObject bg;
        public Vector2 btPosition = Vector2.zero;
    }
    [System.Serializable]
    public class DinoButtonImageSet
    {
        public ImageSet[] normals;
        public ImageSet[] arousals;
    }
    [System.Serializable]
    public class ImageSet
    {
        public string imageName;
        public Sprite image;
    }
    public class Loader : MonoBehaviour
    {
        private const string DEFAULTDINONAME = "TyrannoRed";
        private const string normalMode = "N_";
        private const string arousalMode = "R_";
        private const string battleFieldSceneName = "BattleField";

        public DinoInfo[] dinoInfos;

        public string DinoName { get; private set; }
        public string EnemyName { get; private set; }
        public SkeletonDataAsset CaseBoxDataAsset { get; private set; }
        public SkeletonDataAsset DinoSkeletonDataAsset { get; private set; }
        public PartsInfo[] DinoParts { get; private set; }
        public Sprite PlayerSprite { get; private set; }
        public Sprite EnemySprite { get; private set; }
        public GameObject BGSprite { get; private set; }

        /// <summary>
        /// Sprite lookups keyed by image name, rebuilt on each LoadData. AutoRegisterImages reads
        /// them using the names of Image objects.
        /// </summary>
        private Dictionary<string, Sprite> normalImageSet;
        private Dictionary<string, Sprite> arousalImageSet;
        private Vector2 btPosition;
        
        /// <summary>
        /// The dictionaries must exist before LoadData runs, because it clears them, hence this
        /// order.
        /// </summary>
        private void Awake()
        {
            InitializeVariable();
            InitializeRunFunction();
        }
        private void InitializeVariable()
        {
            normalImageSet = new Dictionary<string, Sprite>();
            arousalImageSet = new Dictionary<string, Sprite>();
        }
        private void InitializeRunFunction()
        {
            LoadData(DEFAULTDINONAME);
        }

        /// <summary>
        /// Gives each target Image the sprite whose key equals the Image's object name, taken from
        /// the normal set for mode "N_" or the arousal set for "R_". Any other mode does nothing. A
        /// name with no entry leaves TryGetValue's output null, which clears that Image's sprite.
        /// </summary>
        internal void AutoRegisterImages(string mode, Image[] targets)
        {
            if(targets == null)
            {
                return;
            }
            if(mode == normalMode)
            {
                Sprite temp;

                foreach(Image i in targets)
                {
                    // In normal mode an Image named "trans" takes the sprite stored under
                    // "transAD" instead of its own name.
                    if(i.name == "trans")
                    {
                        normalImageSet.TryGetValue(i.name + "AD", out temp);
                        i.sprite = temp;
                        continue;
                    }
                    normalImageSet.TryGetValue(i.name, out temp);
                    i.sprite = temp;
                }
                return;
            }
            if (mode == arousalMode)
            {
                Sprite temp;

                foreach (Image i in targets)
                {
                    arousalImageSet.TryGetValue(i.name, out temp);
                    i.sprite = temp;
                }
                return;
            }
        }
        /// <summary>
        /// Points each skeleton at the loaded dino's skeleton data and reinitializes it. The array
        /// must be non-null, which SystemInterface checks before calling.
        /// </summary>
        internal void AutoRegister(SkeletonAnimation[] autoRegisterTarget)
        {
            foreach (SkeletonAnimation s in autoRegisterTarget)
            {
                s.skeletonDataAsset = DinoSkeletonDataAsset;
                s.Initialize(false);
                // A zero btPosition means no override. Otherwise the skeleton is moved, but only
                // while the active scene is BattleField.
                if (btPosition != Vector2.zero)
                {
                    if(SceneManager.GetActiveScene().name == battleFieldSceneName)
                    {
                        s.gameObject.transform.position = btPosition;
                    }
                }
            }
        }
        /// <summary>
        /// Searches dinoInfos in order and stops at the first entry whose dinoName matches, so a
        /// later entry with the same name is never read.
        /// </summary>
        internal void LoadData(string dinoName)
        {
            // Cleared up front, so a name that matches nothing leaves both dictionaries empty
            // while the other properties keep the previous dino's values.
            normalImageSet.Clear();
            arousalImageSet.Clear();
            DinoName = dinoName;
            foreach (DinoInfo i in dinoInfos)
            {
                if(i.dinoName == DinoName)
                {
                    EnemyName = i.enemyName;
                    CaseBoxDataAsset = i.caseBoxDataAsset;
                    DinoSkeletonDataAsset = i.dinoSkeletonData;
                    DinoParts = i.parts;
                    // Dictionary.Add throws on a repeated imageName, so names must be unique
                    // within each set.
                    foreach(ImageSet j in i.images.normals)
                    {
                        normalImageSet.Add(j.imageName, j.image);
                    }
                    foreach (ImageSet j in i.images.arousals)
                    {
                        arousalImageSet.Add(j.imageName, j.image);
                    }
                    PlayerSprite = i.battlePlayerInfoSprite;
                    EnemySprite = i.battleEnemyInfoSprite;
                    BGSprite = i.bg;
                    btPosition = i.btPosition;
                    return;
                }
            }
            // Reached only when no DinoInfo matched. DinoName was set earlier so the message can
            // include the requested name.
            throw new System.Exception("다이노 파일을 찾을 수 없습니다. 다이노 이름 : " + DinoName);
        }
    }
}
