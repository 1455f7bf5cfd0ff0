/*
 * Creatable asset holding one text field shown as a multi-line box.
 */
using UnityEngine;

[CreateAssetMenu]
public class ListaTODO : ScriptableObject
{
    [TextArea(15, 20)]
    public string TODO;
}
