/*
 * On entry, finds a GameObject by name, by tag, or by both, and stores that object's component
 * into storeComponent, using the type storeComponent declares. It then finishes in the same frame.
 * When nothing is found, storeComponent keeps its previous value.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class FindAndGetComponent : FsmStateAction
    {
        public FsmString objectName;
        [UIHint(UIHint.Tag)]
        public FsmString withTag;

        [UIHint(UIHint.Variable)]
        public FsmObject storeComponent;

        private GameObject findGO;

        public override void Reset()
        {
            objectName = string.Empty;
            // The tag "Untagged" means the tag is ignored and the search uses the name alone.
            withTag = "Untagged";
            storeComponent = null;
        }

        public override void OnEnter()
        {
            FindGO();
            DoGetComponent();
            Finish();
        }

        private void FindGO()
        {
            if (withTag.Value != "Untagged")
            {
                // With both tag and name given, the tagged objects are scanned for an exact name
                // match. The first match wins, and no match leaves findGO null.
                if (!string.IsNullOrEmpty(objectName.Value))
                {
                    var objs = GameObject.FindGameObjectsWithTag(withTag.Value);
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i].name == objectName.Value)
                        {
                            findGO = objs[i];
                            return;
                        }
                    }
                    findGO = null;
                    return;
                }
                // A tag with no name takes whichever single object FindGameObjectWithTag returns.
                findGO = GameObject.FindGameObjectWithTag(withTag.Value);
            }
            else
            {
                // A search by name alone goes through GameObject.Find, which returns null if there
                // is no match.
                findGO = GameObject.Find(objectName.Value);
            }
        }

        private void DoGetComponent()
        {
            if (findGO == null)
            {
                return;
            }
            if (storeComponent == null)
            {
                return;
            }
            // The component type comes from storeComponent.ObjectType. If the object lacks that
            // component, the stored value can be null.
            storeComponent.Value = findGO.GetComponent(storeComponent.ObjectType);
        }
    }
}
