/*
 * Holds only a static scene name, loadName, shared between scenes.
 */
using UnityEngine;
using System.Security;
using System.Security.Cryptography;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class sceneLoading : MonoBehaviour {
    public static string loadName; 

}
