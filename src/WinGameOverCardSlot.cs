/*
 * Handles one face-down reward card on the win screen. SetData chooses the label and icon from the
 * reward ID: two fixed currency IDs, otherwise a part lookup, then a component lookup, with coins
 * as the fallback. OnClick turns the card over once, as long as flips remain, then credits the
 * reward to the saved user data through UserHelper and lowers the flip count held by
 * WinGameOverReward.instance.
 */
using UnityEngine;
using Newtonsoft.Json;

public class WinGameOverCardSlot : MonoBehaviour
{
    public UISprite bgSprite;

    public UISprite rewardSprite;   // 翻到后显示的纹理背景
    public UILabel nameLabel;   // 物体名字
    public UISprite textureSpite;
    public UILabel numLabel;    // 物体数目

    public UISprite materialSprite; // 车库素材

    /// <summary>
    /// May be replaced by 100003 in SetData when the ID matches nothing, so OnClick then credits
    /// coins.
    /// </summary>
    private int cardID; 
    private int num;    // 获得数目

    /// <summary>
    /// After SetData with a non-currency ID, at most one of these two fields is filled; OnClick
    /// uses whichever is set.
    /// </summary>
    private ComponentData _componentData = null;   // 配件数据
    private PartData _partData = null; // 零件数据

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(int _cardId, int _num)
    {
        numLabel.text = "x" + _num;    // 确定显示物体数量
        num = _num;
        cardID = _cardId;

        switch (cardID)    // 设置物体名字和显示的文本纹理
        {
            case 100003:   // 金币
                nameLabel.text = "金币";
                textureSpite.spriteName = "car_xuanche_jinbi";
                break;
            case 100002:   // 钻石
                nameLabel.text = "钻石";
                textureSpite.spriteName = "car_xuanche_zuanshi";
                break;
            default:       // 非金币钻石的，则为配件或者零件

                // Parts are looked up first; components are checked only when no part matches.
                _partData = PartData.getBasePartDataById(_cardId);

                if (_partData == null)    // 非零件产物，配件
                {
                    _componentData = ComponentData.getBaseComponentDataById(_cardId);
                    if (_componentData == null)   // 产物什么都不是
                    {
                        nameLabel.text = "金币";
                        textureSpite.spriteName = "car_xuanche_jinbi";
                        // An unknown ID becomes a coin reward with the same count.
                        cardID = 100003;  // 将产物变成 获得金币
                    }
                    else // 产物是配件
                    {
                        // Parts and components use materialSprite in place of textureSpite.
                        textureSpite.gameObject.SetActive(false);
                        materialSprite.gameObject.SetActive(true);

                        nameLabel.text = _componentData.componentName;
                        //检查奖励的是车身还是零件,将车库的图片换上
                        switch (_componentData.componentType)
                        {
                            case 0:
                                //机能零件
                                materialSprite.spriteName = "car_gaizhuang_yinqing" + _componentData.starLevel;
                                break;
                            case 1:
                                //驾驶零件
                                materialSprite.spriteName = "car_gaizhuang_biansu" + _componentData.starLevel;
                                break;
                            case 2:
                                //电子零件
                                materialSprite.spriteName = "car_gaizhuang_luntai" + _componentData.starLevel;
                                break;
                            case 3:
                                //导航零件
                                materialSprite.spriteName = "car_gaizhuang_danqi" + _componentData.starLevel;
                                break;
                            default:
                                break;
                        }
                    }
                }
                else   // 非金币非钻石非配件，则为零件
                {
                    textureSpite.gameObject.SetActive(false);
                    materialSprite.gameObject.SetActive(true);

                    nameLabel.text = _partData.partName;
                    //检查奖励的是车身还是零件
                    switch (_partData.partType)
                    {
                        case 1:
                            //贪黄
                            materialSprite.spriteName = "car_gaizhuang_lingjian_tanhuang";
                            break;
                        case 2:
                            //尺轮
                            materialSprite.spriteName = "car_gaizhuang_lingjian_chilun";
                            break;
                        case 3:
                            //芯片
                            materialSprite.spriteName = "car_gaizhuang_lingjian_xinpian";
                            break;
                        case 4:
                            //图纸4
                            materialSprite.spriteName = "car_gaizhuang_1_tuzhi4";
                            break;
                        case 5:
                            //图纸3
                            materialSprite.spriteName = "car_gaizhuang_1_tuzhi3";
                            break;
                        case 6:
                            //模块灰清
                            materialSprite.spriteName = "car_gaizhuang_mokuai_yingqing";
                            break;
                        case 7:
                            //模块贪黄
                            materialSprite.spriteName = "car_gaizhuang_mokuai_chuandong";
                            break;
                        case 8:
                            //模块尺轮
                            materialSprite.spriteName = "car_gaizhuang_mokuai_luntai";
                            break;
                        case 9:
                            //模块芯片
                            materialSprite.spriteName = "car_gaizhuang_mokuai_qiping";
                            break;
                        default:
                            break;
                    }
                }
                break;
        }
    }

    public void OnClick()
    {
        // The continue button appears on every click, even when the card does not flip.
        WinGameOverReward.instance.continueButton.gameObject.SetActive(true);   // 当翻牌后，继续按钮才出现
        // Flips only when flips remain and this card is still hidden, so the same card cannot be
        // credited twice.
        if (WinGameOverReward.instance.currentTurnCardNum > 0 // 剩余翻牌次数
            && !rewardSprite.gameObject.activeSelf)
        {

            UserHelper uh = new UserHelper();
            // User data is reloaded before it is changed and written back at the end of this
            // method.
            uh.initUserMessage();

            bgSprite.gameObject.SetActive(false);  // 背景屏蔽，显示翻到的牌
            rewardSprite.gameObject.SetActive(true);

            switch (cardID)    // 存储物体
            {
                case 100003:   // 金币
                    uh.goldNumber += num;   // 增加玩家金币数
                    break;
                case 100002:   // 钻石
                    uh.diamondsNumber += num;

                    break;
                default:

                    if (_partData != null)
                    {
                        PartData.addPartDataMessage(_partData, num, false);
                    }
                    if (_componentData != null)
                    {
                        ComponentData.addComponentMessage(_componentData, num, false);
                    }
                    break;
            }

            // A saved count above zero is spent and copied to the screen, e.g. 2 becomes 1;
            // otherwise only the on-screen counter goes down.
            if (uh.turnCardNum > 0)
            {          // 判断背景翻牌次数
                uh.turnCardNum -= 1;
                WinGameOverReward.instance.currentTurnCardNum = uh.turnCardNum;
                WinGameOverReward.instance.turnCardNumLabel.text = "" + uh.turnCardNum;
            }
            else
            {
                WinGameOverReward.instance.currentTurnCardNum -= 1;
                WinGameOverReward.instance.turnCardNumLabel.text = "" + WinGameOverReward.instance.currentTurnCardNum;
            }

            uh.saveUserMessage(false);
        }
    }
}
