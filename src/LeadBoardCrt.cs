/*
 * Declares an empty MonoBehaviour; attaching it adds no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

#region LEADBOARD

public class LeadBoardCrt : MonoBehaviour {


}
#endregion
