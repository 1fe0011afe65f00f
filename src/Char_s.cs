using UnityEngine;

/// <summary>
/// Marks a skin prefab. Menu.Select_Char looks it up on each new instance and hands it to the
/// Character, which wears it.
/// </summary>
public class Char_s : MonoBehaviour 
{
}
