/*
 * Shows a selection effect at a given position in response to the Farm_ShowOrHideSelect event.
 * Awake finds three effect children, hides them and registers the handler, which OnDestroy
 * removes. An event of [false] hides all effects; [true, position, type as int] moves this object
 * and turns on the effects that match the land type.
 */
using UnityEngine;


namespace melbeVo
{
    // 庄园场景选中状态
    public class FarmSelect : ViewBasic
    {
        private Transform selectFxMine;
        private Transform selectFxAnimalTree;
        private Transform selectFxPlantWell;

        protected override void GameAwake()
        {
            // A missing child leaves its field null, and every later use checks for null first.
            selectFxMine = this.transform.FindChild("E_Farm_mine");
            selectFxAnimalTree = this.transform.FindChild("E_Farm_animal_tree");
            selectFxPlantWell = this.transform.FindChild("E_Farm_plant");

            DoHide();
            facade.AddEvent(Event_Enum.Farm_ShowOrHideSelect.ToString(), EventShowOrHide);
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Farm_ShowOrHideSelect.ToString(), EventShowOrHide);
        }

        private bool EventShowOrHide(object[] args)
        {
            if (args == null || args.Length < 1)
                return true;

            bool visible = (bool)args[0];

            if (!visible)
            {
                DoHide();
                return true;
            }

            // A show request without exactly three arguments changes nothing, and the current
            // effects stay as they are.
            if (args.Length != 3)
                return true;

            Vector3 pos = (Vector3)args[1];
            // The land type is unboxed as an int, then converted to FarmLandType.
            FarmProxy.FarmLandType type = (FarmProxy.FarmLandType)(int)args[2];

            DoShow(pos, type);

            return true;
        }

        private void DoHide()
        {
            if (selectFxAnimalTree != null)
                selectFxAnimalTree.gameObject.SetActive(false);

            if (selectFxMine != null)
                selectFxMine.gameObject.SetActive(false);

            if (selectFxPlantWell != null)
                selectFxPlantWell.gameObject.SetActive(false);
        }

        private void DoShow(Vector3 pos, FarmProxy.FarmLandType type)
        {
            if (selectFxAnimalTree != null)
            {
                // 显示动物或者树
                if (type == FarmProxy.FarmLandType.Animal || type == FarmProxy.FarmLandType.Tree)
                    selectFxAnimalTree.gameObject.SetActive(true);
                else
                    selectFxAnimalTree.gameObject.SetActive(false);
            }

            // Mines are decided by FarmProxy.IsMine rather than by one enum value.
            if (selectFxMine != null)
            {
                // 显示矿山
                if (FarmProxy.IsMine(type))
                    selectFxMine.gameObject.SetActive(true);
                else
                    selectFxMine.gameObject.SetActive(false);
            }

            if (selectFxPlantWell != null)
            {
                // 显示植物或者井
                if (type == FarmProxy.FarmLandType.Plant || type == FarmProxy.FarmLandType.Well)
                    selectFxPlantWell.gameObject.SetActive(true);
                else
                    selectFxPlantWell.gameObject.SetActive(false);
            }

            // Moves the whole object, so all active effects appear at the selected position.
            this.transform.position = pos;
        }
    }

}
