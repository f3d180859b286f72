/*
 * Shows a string as a row of sprite images, one child Image per character. InitImageList picks
 * which numeric sprite set to use. When no images are assigned yet, it also collects the direct
 * child Images and scales them. ShowNum then maps each character through swape to a sprite from
 * that set, fills the Images in order and hides the unused ones. curIndex and scaleDelta are state
 * that ShowNum depends on, so InitImageList must run before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class NumImageCtr : MonoBehaviour
    {

        /// <summary>
        /// Selects the sprite array in getSpriteByIndex, and also decides which slot swape uses for
        /// '*', 'X', 'x' and '%'.
        /// </summary>
        private int curIndex = 0;
        /// <summary>
        /// Digit slots in display order. If this list is filled in the inspector, InitImageList
        /// leaves it as is and does not rescale it.
        /// </summary>
        public List<Image> imageList = new List<Image>();
        /// <summary>
        /// Uniform scale that ShowNum applies again to each Image it fills.
        /// </summary>
        private float scaleDelta;

        public NumImageCtr()
        {
        }

        public void InitImageList(int index,float scale_delta)
        {
            this.curIndex = index;
            this.scaleDelta = scale_delta;

            // Children are gathered only when the list is empty. A preset list keeps its own
            // scale, and repeated calls add no duplicates.
            if (this.imageList == null || this.imageList.Count == 0)
            {
                Image[] images = UIHelper.FindComsInDirectChilren<Image>(this.transform);

                // This only logs and does not return. The list stays empty, so later ShowNum calls
                // do nothing.
                if (images.Length < 1)
                {
                    DebugTool.LogError("images.Length is 0 !");
                }
                for (int i = 0; i < images.Length; i++)
                {
                    images[i].transform.localScale = new Vector3(scale_delta, scale_delta, scale_delta);
                    this.imageList.Add(images[i]);
                }
            }
        }

        public void SetImageColor(Color color)
        {
            for (int i = 0; i < this.imageList.Count; i++)
            {
                this.imageList[i].color = color;
            }
        }

        private void initPos(float num,float start_x,float delta)
        {
            // Resets x to start_x, then shifts it by num slots of width delta; y and z are kept.
            // For start_x 10, num 2 and delta 30, the final x is 70.
            this.transform.localPosition = new Vector3(start_x, this.transform.localPosition.y, this.transform.localPosition.z);
            this.transform.localPosition = new Vector3(this.transform.localPosition.x + num * delta, this.transform.localPosition.y, this.transform.localPosition.z);
        }

        public void ShowNum(string s)
        {
            if (imageList.Count > 0)
            {
                Queue<Sprite> nameList = getNameQueue(s);

                // Slots beyond the sprite count are hidden. For example, 5 images showing "12"
                // hides images 2 to 4.
                if (nameList.Count < imageList.Count)
                {
                    for (int i = nameList.Count; i < this.imageList.Count; i++)
                    {
                        UIHelper.SetActive(false, this.imageList[i].gameObject);
                    }
                }

                int nums = 0;
                // Fills slots from index 0 in character order. If there are more sprites than
                // slots, indexing past the list throws inside the try. The catch only logs the
                // message, so the extra characters are dropped.
                for (int i = nameList.Count; i > 0; i--)
                {
                    try
                    {
                        Sprite sprite = nameList.Dequeue();
                        UGUItools.addSprite(sprite,imageList[nums]);
                        imageList[nums].transform.localScale = new Vector3(scaleDelta, scaleDelta, scaleDelta);
                        // Resizes the slot to the sprite's own pixel size, so digits of different
                        // widths keep their proportions.
                        imageList[nums].SetNativeSize();
                        UIHelper.SetActive(true, this.imageList[nums].gameObject);
                    }
                    catch (Exception e)
                    {
                        DebugTool.LogError(e.Message);
                    }
                    nums++;
                }
            }
        }

        Queue<Sprite> getNameQueue(string s)
        {
            char[] chars = s.ToCharArray();
            Queue<Sprite> numberQueue = new Queue<Sprite>();

            for (int i = 0; i < chars.Length; i++)
            {
                string spriteName = chars[i].ToString();
                Sprite sp = swape(spriteName);
                // Null sprites are skipped so they take no slot.
                if (sp != null)
                {
                    numberQueue.Enqueue(sp);
                }
            }

            return numberQueue;
        }


        private Sprite[] getSpriteByIndex()
        {
            // Index 0 and any unlisted value both use numericSprite2, and index 2 uses
            // numericSprite1. Indexes 1 and 3 to 8 each use the set whose suffix is one higher
            // than the index.
            switch (curIndex)
            {
                case 0:
                    return ResMgr.numericSprite2;
                case 1:
                    return ResMgr.numericSprite3;
                case 2:
                    return ResMgr.numericSprite1;
                case 3:
                    return ResMgr.numericSprite4;
                case 4:
                    return ResMgr.numericSprite5;
                case 5:
                    return ResMgr.numericSprite6;
                case 6:
                    return ResMgr.numericSprite7;
                case 7:
                    return ResMgr.numericSprite8;
                case 8:
                    return ResMgr.numericSprite9;
                default:
                    return ResMgr.numericSprite2;
            }
        }

        /// <summary>
        /// 创建图片
        /// </summary>
        /// <param name="names"></param>
        /// <param name="parent"></param>
        void createImage(Queue<string> names, Transform parent)
        {
            int nums = 0;
            // Dequeues each name and takes the number after the first '_' as an index into
            // numericSprite2. It places a new Image under parent, 40 units further right per item,
            // and appends it to imageList. A name without '_' or with a non-numeric suffix throws.
            for (int i = names.Count; i > 0; i--)
            {
                string name = names.Dequeue();
                Sprite sp = ResMgr.numericSprite2[Convert.ToInt32(name.Split('_')[1])];

                GameObject go = new GameObject();

                go.transform.SetParent(parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = this.transform.localScale;
                go.transform.localRotation = this.transform.localRotation;


                Image image = go.AddComponent<Image>();
                UGUItools.addSprite(sp, image);


                go.transform.localPosition = new Vector3(go.transform.localPosition.x + nums * 40, go.transform.localPosition.y, go.transform.localPosition.z);

                this.imageList.Add(image);
                nums++;
            }
        }

        Sprite swape(string s)
        {
            int index = 0;
            Sprite[] sprites = getSpriteByIndex();
           
            // Digits index the sprite array by their value, and '+' and ',' use slot 10. '*', 'X',
            // 'x' and '%' use slot 10 for set 8 and slot 11 for every other set. So a set must
            // have entries up to the highest slot its characters reach.
            switch (s)
            {
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                   index = Convert.ToInt32(s);
                    break;
                case "+":
                case ",":
                    index = 10;
                    break;
                case "*":
                case "X":
                case "x":
                case "%":
                    if (curIndex == 8)
                    {
                        index = 10;
                    }
                    else
                    {
                        index = 11;
                    }
                    break;
            }

            return sprites[index];
        }
    }
}
