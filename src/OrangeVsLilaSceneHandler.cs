/*
 * Level-select buttons. Each method loads one scene by build index, with levels one to six mapping
 * to indices 7 to 12, so reordering the build settings changes which level each button opens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OrangeVsLilaSceneHandler : MonoBehaviour
{
    public void LoadFirstLevel()
    {
        SceneManager.LoadScene(7);
    }
    
    public void LoadSecondLevel()
    {
        SceneManager.LoadScene(8);
    }
    
    public void LoadThirdLevel()
    {
        SceneManager.LoadScene(9);
    }
    
    public void LoadFourLevel()
    {
        SceneManager.LoadScene(10);
    }
    
    public void LoadFiveLevel()
    {
        SceneManager.LoadScene(11);
    }
    
    public void LoadSixLevel()
    {
        SceneManager.LoadScene(12);
    }
}
