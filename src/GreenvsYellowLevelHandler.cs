/*
 * Each public method loads one scene by its fixed build index, 13 through 18 in order, so
 * reordering scenes in the build settings changes which level each method opens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GreenvsYellowLevelHandler : MonoBehaviour
{
    public void LoadFirstLevel()
    {
        SceneManager.LoadScene(13);
    }
    public void LoadSecondLevel()
    {
        SceneManager.LoadScene(14);
    }
    public void LoadThirdLevel()
    {
        SceneManager.LoadScene(15);
    }
    public void LoadFourLevel()
    {
        SceneManager.LoadScene(16);
    }
    public void LoadFiveLevel()
    {
        SceneManager.LoadScene(17);
    }
    public void LoadSixLevel()
    {
        SceneManager.LoadScene(18);
    }
}
