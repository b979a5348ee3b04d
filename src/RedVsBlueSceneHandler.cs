/*
 * Button handlers that each load one scene by build index, one to six. Index 0 is not loaded here;
 * PlayerScript.ToMainMenu loads that one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RedVsBlueSceneHandler : MonoBehaviour
{
    public void LoadFirstLevel()
    {
        SceneManager.LoadScene(1);
    }
    public void LoadSecondLevel()
    {
        SceneManager.LoadScene(2);
    }
    public void LoadThirdLevel()
    {
        SceneManager.LoadScene(3);
    }
    public void LoadFourLevel()
    {
        SceneManager.LoadScene(4);
    }
    public void LoadFiveLevel()
    {
        SceneManager.LoadScene(5);
    }
    public void LoadSixLevel()
    {
        SceneManager.LoadScene(6);
    }
}
