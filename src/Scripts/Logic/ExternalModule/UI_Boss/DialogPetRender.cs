/*
 * Places a pet model for a camera on this object that draws into a render texture. The model's
 * parent is the child named "parent". SetRender moves it onto the layer named by the pet's
 * shadowLayer, and setParentPos sets its position and rotation from the pet's config strings.
 */
using UnityEngine;

using melbeVo;


public class DialogPetRender : ViewBasic {

    private Camera m_camera;
    private Transform m_parentTrans;

    private RenderTexture _rendererTex;


    protected override void GameAwake() {
        m_parentTrans = transform.FindChild("parent");
        m_camera = GetComponent<Camera>();
    }

    public void SetRender(IData _data) {
        StructPet _pet_data = _data as StructPet;
        if (m_parentTrans != null)
        {
            m_parentTrans.gameObject.layer = LayerMask.NameToLayer(_pet_data.shadowLayer.ToString());
        }
    }

    public void setCameraRenderTexture(RenderTexture _tex) {
        m_camera.targetTexture = _tex;
    }



    public void setParentPos(PetVO _pet, bool is_self) {
        //3d 摄像机的位置  宠物距离 旋转 保证能够显示出完整的宠物 
        string[] _pos_arr = UIHelper.StringToTArray<string>(_pet.petPos, '|');
        bool is_one = true;
        if (_pos_arr.Length > 1)
        {
            is_one = false;
        }
        float[] _single_pos = UIHelper.StringToTArray<float>(_pos_arr[0],',');
        Vector3 parentTransPos;
        // petPos holds one or two x,y,z groups split by '|'. With one group, both sides use it;
        // with two, is_self takes the first and the other side the second, so "0,1,5|0,1,-5" gives
        // (0,1,-5) when not self.
        if (is_one)
        {
            parentTransPos = new Vector3(_single_pos[0],_single_pos[1],_single_pos[2]);
        } else if(is_self)
        {
            parentTransPos = new Vector3(_single_pos[0], _single_pos[1], _single_pos[2]);
        }
        else
        {
            float[] _ziji_pos = UIHelper.StringToTArray<float>(_pos_arr[1], ',');
            parentTransPos = new Vector3(_ziji_pos[0], _ziji_pos[1], _ziji_pos[2]);
        }
        m_parentTrans.localPosition = parentTransPos;

        // The other side uses 360 minus each angle, which is the same as negating it, so
        // "10,200,0" gives (350,160,360).
        float[] _rotate = UIHelper.StringToTArray<float>(_pet.petRotate, ',');
        m_parentTrans.localRotation = is_self ? Quaternion.Euler(new Vector3(_rotate[0], _rotate[1], _rotate[2])) : Quaternion.Euler(new Vector3(360 - _rotate[0], 360 - _rotate[1], 360 - _rotate[2]));


    }

    protected override void GameOnDestroy() {

    }

    protected override void GameStart() {

    }

    protected override void GameUpdate() {

    }
}
