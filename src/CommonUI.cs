using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CommonUI : MonoBehaviour {

    public Image loadImage;

    public GameObject Loading;

    /// <summary>
    /// Progress as 0 to 100 mapped onto the image fill; reads 0 when no image is assigned.
    /// </summary>
    public int Value
    {
        get
        {
            if (loadImage != null)
            {
                return (int)(loadImage.fillAmount * 100);
            }
            return 0;
        }
        set
        {
            if (loadImage != null)
            {
                loadImage.fillAmount = value / 100f;
            }
        }
    }

    // Use this for initialization
    protected void Start () {
		
	}
	

    IEnumerator LoadNextLevelAsync(string sceneName)
    {
        // The Application loads the Scene in the background at the same time as the current Scene.
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        // Holds activation so the loading screen stays up; Unity stops reporting progress at 0.9
        // until activation is allowed.
        async.allowSceneActivation = false;
        //Wait until the last operation fully loads to return anything
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        //Activate the Scene
        yield return new WaitForEndOfFrame();
        async.allowSceneActivation = true;
    }

    public void LoadNextScene(string sceneName)
    {
        // Shown before the coroutine starts so it is visible from the first frame of the load.
        Loading.SetActive(true);
        StartCoroutine(LoadNextLevelAsync(sceneName));
    }

    public void LoadingActive()
    {
        Loading.SetActive(true);
    }

    public void LoadingInactive()
    {
        Loading.SetActive(false);
    }
}
