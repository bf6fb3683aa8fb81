/*
 * At Start, copies the player and enemy sprites held by the loader's LoaderManager into the two UI
 * images.
 */
using GameSystem;
using UnityEngine;
using UnityEngine.UI;

public class LoadSceneManager : MonoBehaviour
{
    public SystemInterface loader;

    public Image playerImage;
    public Image enemyImage;

    private void Start()
    {
        ImagesReady();
    }

    private void ImagesReady()
    {
        playerImage.sprite = loader.LoaderManager.PlayerSprite;
        enemyImage.sprite = loader.LoaderManager.EnemySprite;
    }
}
