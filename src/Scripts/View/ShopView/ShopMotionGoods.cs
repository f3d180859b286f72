using proto;

namespace melbeVo
{
    /// <summary>
    /// 商店里出售的动作卡: 商品 id (商店表), 卡 (动作 id), 数量, 等级, 剩余可买数, 价格
    /// </summary>
    public class ShopMotionGoods
    {
        public uint id;
        public uint goods;
        public int amount;
        public int lev;
        public int count;
        public Res price;
    }
}
