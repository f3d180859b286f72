/*
 * Spins the pet model at "3D/Pet", found under this object's parent, around the world up axis as
 * the pointer drags.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class UI_YardClothPetDrag : MonoBehaviour, IEventSystemHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public float factor = 0.425f;
    private Transform m_Target;

    private void Awake()
    {
        m_Target = transform.parent.FindChild("3D/Pet");
    }

    public void OnDrag( PointerEventData eventData )
    {
        if( m_Target != null )
        {
            // A 100-pixel rightward drag at factor 0.425 turns it -42.5 degrees.
            m_Target.Rotate( Vector3.up, -eventData.delta.x * factor );
        }
    }

    public void OnPointerDown( PointerEventData eventData )
    {
    }

    public void OnPointerUp( PointerEventData eventData )
    {
    }
}
