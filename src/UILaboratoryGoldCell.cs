using UnityEngine;

/// <summary>
/// Has no members. It only exists so it can be attached as a component.
/// </summary>
public class UILaboratoryGoldCell : MonoBehaviour
{

}
