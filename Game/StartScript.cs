/*
 * Starte loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScript : MonoBehaviour
{
    
    public void Starte()
    {
        SceneManager.LoadScene(1);
    }
}
