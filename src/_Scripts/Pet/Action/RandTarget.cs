using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("RandTarget")]
    public class RandTarget : FsmStateAction
    {
        [UIHint(UIHint.Variable)]
        [Tooltip("随机群")]
        public FsmGameObject[] selectedGameObjects;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("排除物")]
        public FsmGameObject exludeGameObject;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the result in a GameObject variable.")]
        public FsmGameObject store;

        public override void Reset()
        {
            selectedGameObjects = new FsmGameObject[2];
            exludeGameObject = null;
            store = null;
        }

        public override void OnEnter()
        {
            Work();
            Finish();
        }

        void Work()
        {
            if (store == null)
                return;

            if (selectedGameObjects == null || selectedGameObjects.Length < 2)
                return;

            var index = 0;
            while (true)
            {
                index = Random.Range(0, selectedGameObjects.Length);

                if (exludeGameObject != null && selectedGameObjects[index].Value == exludeGameObject.Value)
                    continue;
                break;
            }
            store.Value = selectedGameObjects[index].Value;
        }
    }
}
