using UnityEngine;

using System;
using System.Collections.Generic;

using CC;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
    //인앱결제 구현

    // Unity IAP objects 
    public static Purchaser single = null;
    /// <summary>
    /// Static, so the controller stays set for the whole run and is shared by any instance. It
    /// stays null until OnInitialized succeeds, which is what TryInitialize and IsInitialized rely
    /// on.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// These generic IDs are passed to AddProduct and come back as definition.id. RealProcess
    /// compares them with ordinal equality, so changing any string, including its letter case,
    /// stops deliveries of that pack from matching a branch.
    /// </summary>
    private static string kIDOriginalMawangPackage = "originalmawangpackage";   //우마왕 스타글레이브 아카데미 오리지널 우마왕 패키지
    private static string kIDOriginalAutoPackage = "originalautopackage";   //우마왕 스타글레이브 아카데미 오리지널 숙제 패키지

    private static string kIDOriginalMawangCompletePackage = "originalmawangcompletepackage";
    private static string kIDOriginalMawangBoostPackage = "originalmawangboostpackage"; //우마왕 스타글레이브 아카데미 오리지널 우마왕 부스트 패키지 issue#1953
    private static string kIDOriginalMonsterPackage = "originalmonsterpackage";   //우마왕 스타글레이브 아카데미 오리지널 융합 패키지
    private static string kIDOriginalMonsterFullPackage = "originalmonsterfullpackage";   //우마왕 스타글레이브 아카데미 오리지널 융합 풀팩 패키지
    private static string kIDOriginalRoomPackage = "originalroompackage";   //우마왕 스타글레이브 아카데미 오리지널 특별한 방 패키지
    private static string kIDOriginalDungeonPackage = "originaldungeonpackage"; //우마왕 스타글레이브 아카데미 오리지널 던젼 패키지
    private static string kIDOriginalMawangRebecca = "originalmawangrebecca";  //우마왕 스타글레이브 아카데미 오리지널 레베카 패키지
    private static string kIDOriginalMawangEmma = "originalmawangemma"; //우마왕 스타글레이브 아카데미 오리지널 에마 패키지
    private static string kIDOriginalMawangTania = "originalmawangtania";   //우마왕 스타글레이브 아카데미 오리지널 태니아 패키지
    private static string kIDOriginalMawangFloria = "originalmawangfloria"; //우마왕 스타글레이브 아카데미 오리지널 플로리아 패키지
    private static string kIDOriginalMawangMeriel = "originalmawangmeriel"; //우마왕 스타글레이브 아카데미 오리지널 메리엘 패키지
    private static string kIDOriginalInheritMonster = "originalinheritmonster"; //우마왕 스타글레이브 아카데미 오리지널 몬스터 유전 패키지

    private static string kIDAwakeMawangFullPack = "awakemawangfullpack";   //우마왕 스타글레이브 아카데미 어웨이크 우마왕 풀팩
    private static string kIDAwakeRoomPack = "awakeroompack";  //우마왕 스타글레이브 아카데미 어웨이크 방 패키지
    private static string kIDAwakeEquipmentPack = "awakeequipmentpack";  //우마왕 스타글레이브 아카데미 어웨이크 장비 패키지
    private static string kIDAwakeDungeonPack = "awakedungeonpack"; //우마왕 스타글레이브 아카데미 어웨이크 던젼 패키지
    private static string kIDAwakeRoomContainer = "awakeroomcontainer"; //우마왕 스타글레이브 아카데미 어웨이크 방 컨테이너
    private static string kIDAwakeSkillPack = "awakeskillpack";   //우마왕 스타글레이브 아카데미 어웨이크 스킬 패키지
    private static string kIDAwakeMawangPack = "awakemawangpack"; //우마왕 스타글레이브 아카데미 어웨이크 우마왕 패키지
    private static string kIDAwakeMonsterContainer = "awakemonstercontainer"; //우마왕 스타글레이브 아카데미 어웨이크 몬스터 컨테이너

    private static string kIDKrMWSkinPackage = "krmwskinpackage";   //우마왕 스타글레이브 아카데미 한국 고유 스킨 패키지
    private static string kIDJpMWSkinPackage = "jpmwskinpackage";   //우마왕 스타글레이브 아카데미 일본 고유 스킨 패키지
    private static string kIDCnMWSkinPackage = "cnmwskinpackage";   //우마왕 스타글레이브 아카데미 중국 고유 스킨 패키지

    private static string kIDBeachSkinPackage = "beachskinpackage";   //우마왕 스타글레이브 아카데미 비치스킨 패키지

    private static string kIDTortureBasicPackage = "torturebasicpackage";   //우마왕 스타글레이브 아카데미 고문 기초 패키지
    private static string kIDTortureAdvancedPackage = "tortureadvancedpackage";   //우마왕 스타글레이브 아카데미 고문 심화 패키지
    private static string kIDTortureFullPackage = "torturefullpackage";   //우마왕 스타글레이브 아카데미 고문 풀팩 패키지

    /// <summary>
    /// This exact string is the generic ID matched in RealProcess. It has to match what AddProduct
    /// registered for this pack, so it stays as written.
    /// </summary>
    private static string kIDHalloweenSkinPackage = "holloweenskinpackage";   //우마왕 스타글레이브 아카데미 할로윈 스킨 패키지

    private static string kIDWinterSkinPackage = "winterskinpackage";   //우마왕 스타글레이브 아카데미 연말년시 스킨 패키지

    private static string kIDLittleSkinPackage = "littleskinpackage";   //우마왕 스타글레이브 아카데미 미니 스킨 패키지

    // 2017-01-18 : Survey Pass
    private static string kIDAdventureBasicPackage = "adventurebasicpackage";
    private static string kIDAdventureMasterPackage = "adventuremasterpackage";
    // 2017-11-2 : Awake Focus Irea Pass
    private static string kIDAwakeIreaPackage = "awakeireapackage";   //신규 각성 : 이레아

    // 2018-3-1 : Wedding Day
    private static string kIDWeddingSkinPackage = "weddingskinpackage";

    // 2018-08-28 : Myth Drago Adventure
    private static string kIDMythStartPackage = "mythstartpackage";
    private static string kIDMythFullPackage = "mythfullpackage";

    // 2018-09-06 : Light & DarkSkin
    private static string kIDLightSkinPackage = "lightskinpackage";   //우마왕 스타글레이브 아카데미 빛 스킨 패키지
    private static string kIDDarkSkinPackage = "darkskinpackage";   //우마왕 스타글레이브 아카데미 어둠 스킨 패키지

    // 2019-01-31 : Viper
    private static string kIDAwakeViperPackage = "awakeviperpackage";   //우마왕 스타글레이브 아카데미 각성 바이퍼 패키지

    //GooglePlayStore에서 내보내기로 출력된 ItemCode 배열 
    private static string kGoogleNonCSOriginalMawangPackage = "dm_ori_mw_package";   //우마왕 스타글레이브 아카데미 오리지널 우마왕 패키지
    /// <summary>
    /// The Google IDs double as the store-specific IDs in AddProduct and as dictShopPrice keys.
    /// Each one must equal the product ID defined in the store and be unique across the list.
    /// </summary>
    private static string kGoogleNonCSAutoPackage = "dm_ori_auto_package";   //우마왕 스타글레이브 아카데미 오리지널 숙제 패키지

    private static string kGoogleNonCSMawangCompletePackage = "dm_ori_mw_complete_package";

    private static string kGoogleNonCSMawangBoostPackage = "dm_mw_boost_package";   //우마왕 스타글레이브 아카데미 오리지널 우마왕 부스트 패키지 issue#1953

    private static string kGoogleNonCSMonsterPackage = "dm_ori_fusion_package"; //우마왕 스타글레이브 아카데미 오리지널 융합 패키지
    private static string kGoogleNonCSMonsterFullPackage = "dm_ori_inherit_monster_package"; //우마왕 스타글레이브 아카데미 오리지널 풀팩 패키지
    private static string kGoogleNonCSRoomPackage = "dm_ori_specialroom_package";   //우마왕 스타글레이브 아카데미 오리지널 특별한 방 패키지
    private static string kGoogleNonCSDungeonPackage = "dm_ori_dungeon_package";   //우마왕 스타글레이브 아카데미 오리지널 던젼 패키지
    private static string kGoogleNonCSMawangRebecca = "dm_ori_mw_rebecca";  //우마왕 스타글레이브 아카데미 오리지널 레베카 패키지
    private static string kGoogleNonCSMawangEmma = "dm_ori_mw_emma";  //우마왕 스타글레이브 아카데미 오리지널 에마 패키지
    private static string kGoogleNonCSMawangTania = "dm_ori_mw_tania";  //우마왕 스타글레이브 아카데미 오리지널 태니아 패키지
    private static string kGoogleNonCSMawangFloria = "dm_ori_mw_floria";  //우마왕 스타글레이브 아카데미 오리지널 플로리아 패키지
    private static string kGoogleNonCSMawangMeriel = "dm_ori_mw_meriel";  //우마왕 스타글레이브 아카데미 오리지널 메리엘 패키지
    private static string kGoogleNonCSInheritMonster = "dm_ori_inherit_monster";  //우마왕 스타글레이브 아카데미 오리지널 몬스터 유전 패키지

    private static string kGoogleNonCSAwkMawangFullPackage = "dm_awk_mw_full_pack"; //우마왕 스타글레이브 아카데미 어웨이크 우마왕 풀팩
    private static string kGoogleNonCSAwkRoomPackage = "dm_awk_room_pack";   //우마왕 스타글레이브 아카데미 어웨이크 방 패키지
    private static string kGoogleNonCSAwkEquipmentPackage = "dm_awk_equip_pack";   //우마왕 스타글레이브 아카데미 어웨이크 장비 패키지
    private static string kGoogleNonCSAwkDungeonPackage = "dm_awk_dungeon_pack"; //우마왕 스타글레이브 아카데미 어웨이크 던젼 패키지
    private static string kGoogleNonCSAwkRoomContainer = "dm_awk_room_container"; //우마왕 스타글레이브 아카데미 어웨이크 방 컨테이너
    private static string kGoogleNonCSAwkSkillPackage = "dm_awk_skill_pack";   //우마왕 스타글레이브 아카데미 어웨이크 스킬 패키지
    private static string kGoogleNonCSAwkMawangPackage = "dm_awk_mw_pack";    //우마왕 스타글레이브 아카데미 어웨이크 우마왕 패키지
    private static string kGoogleNonCSAwkMonsterContainer = "dm_awk_mon_container";    //우마왕 스타글레이브 아카데미 어웨이크 몬스터 컨테이너

    private static string kGoogleNonCSKrMWSkinPackage = "dm_kr_mwskin_pack";   //우마왕 스타글레이브 아카데미 한국 고유 스킨 패키지
    private static string kGoogleNonCSJpMWSkinPackage = "dm_jp_mw_skin_pack";   //우마왕 스타글레이브 아카데미 일본 고유 스킨 패키지
    private static string kGoogleNonCSCnMWSkinPackage = "dm_cn_mw_skin_pack";   //우마왕 스타글레이브 아카데미 중국 고유 스킨 패키지

    private static string kGoogleNonCSBeachSkinPackage = "dm_beach_skin_pack";   //우마왕 스타글레이브 아카데미 비치스킨 패키지

    private static string kGoogleNonCSTortureBasicPackage = "dm_torture_basic_pack";   //우마왕 스타글레이브 아카데미 고문 기초 패키지
    private static string kGoogleNonCSTortureAdvancedPackage = "dm_torture_advanced_pack";   //우마왕 스타글레이브 아카데미 고문 심화 패키지
    private static string kGoogleNonCSTortureFullPackage = "dm_torture_full_pack";   //우마왕 스타글레이브 아카데미 고문 풀팩 패키지

    private static string kGoogleNonCSHalloweenSkinPackage = "dm_halloween_skin_pack";   //우마왕 스타글레이브 아카데미 할로윈 스킨 패키지

    private static string kGoogleNonCSWinterSkinPackage = "dm_winter_skin_pack";   //우마왕 스타글레이브 아카데미 연말년시 스킨 패키지

    private static string kGoogleNonCSLittleSkinPackage = "dm_my_little_darklords_skin_pack";   //우마왕 스타글레이브 아카데미 미니 스킨 패키지
    
    private static string kGoogleNonCSAdventureBasicPackage = "dm_adventure_basic_pack";
    private static string kGoogleNonCSAdventureMasterPackage = "dm_adventure_master_pack";
    // 2017-11-2 : Awake Focus Irea Pass
    private static string kGoogleNonCSAwakeIreaPackage = "dm_awk_irea_pack";   //신규 각성 : 이레아

    // 2018-3-1 : Wedding Day
    private static string kGoogleNonCSWeddingSkinPackage = "dm_wedding_skin_pack";

    // 2018-08-28 : Myth Drago Adventure
    private static string kGoogleNonCSMythStartPackage = "dm_myth_basic_pack";
    private static string kGoogleNonCSMythFullPackage = "dm_myth_full_pack";

    // 2018-09-06 : Light & DarkSkin
    private static string kGoogleNonCSLightSkinPackage = "dm_light_skin_pack";   //우마왕 스타글레이브 아카데미 빛 스킨 패키지
    private static string kGoogleNonCSDarkSkinPackage = "dm_dark_skin_pack";   //우마왕 스타글레이브 아카데미 어둠 스킨 패키지

    // 2019-01-31 : Viper
    private static string kGoogleNonCSAwakeViperPackage = "dm_awk_viper_pack";   //우마왕 스타글레이브 아카데미 각성 바이퍼 패키지
    
    /// <summary>
    /// The price returned is the field's value, not the number in its name. nPrice_11000 holds 60,
    /// so a pack mapped to it shows "60元".
    /// </summary>
    private int nPrice_11000 = 60;
    private int nPrice_22000 = 118;
    private int nPrice_33000 = 178;

    private int nPrice_3900 = 18;
    private int nPrice_5900 = 30;
    private int nPrice_9900 = 50;
    private int nPrice_19000 = 98;
    private int nPrice_29000 = 153;
    private int nPrice_21000 = 113;
    private int nPrice_55000 = 283;
    private int nPrice_32000 = 168;

    /// <summary>
    /// Keyed by Google store ID, not by generic kID or ShopID. The values are integer prices that
    /// GetProductPrice shows with 元.
    /// </summary>
    Dictionary<string,int> dictShopPrice = new Dictionary<string, int>();

    // Use this for initialization
    void Awake()
    {
        // A second Purchaser destroys its own GameObject and returns before DontDestroyOnLoad and
        // store setup. Only the first instance persists and initializes, for example when a scene
        // holding one is loaded again.
        if (single != null)
        {
            Destroy(this.gameObject);
            return;
        }
        single = this;

        // Keeps the listener alive across scene loads, because the store calls back into it
        // asynchronously after Initialize and on every later purchase.
        DontDestroyOnLoad(this.gameObject);

        InitTapTapPrice();
        TryInitialize();
    }

    /// <summary>
    /// Fills dictShopPrice, keyed by Google store IDs. Every Google ID that GetProductPriceTapTap
    /// can produce needs exactly one entry here; a missing entry throws on lookup and a repeated
    /// one throws on Add.
    /// </summary>
    public void InitTapTapPrice()
    {
        // Clear comes first because Dictionary.Add throws ArgumentException on a key already
        // present. Without it, a second call to this public method would throw on the first entry.
        dictShopPrice.Clear();
        dictShopPrice.Add(kGoogleNonCSAwkDungeonPackage, nPrice_33000);
        dictShopPrice.Add(kGoogleNonCSAwkEquipmentPackage, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSAwkRoomPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSAwkSkillPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSAwkMawangFullPackage, nPrice_33000);
        dictShopPrice.Add(kGoogleNonCSAwkMawangPackage, nPrice_22000);

        dictShopPrice.Add(kGoogleNonCSMawangEmma, nPrice_3900);
        dictShopPrice.Add(kGoogleNonCSMawangFloria, nPrice_3900);
        dictShopPrice.Add(kGoogleNonCSMawangMeriel, nPrice_3900);
        dictShopPrice.Add(kGoogleNonCSMawangRebecca, nPrice_3900);
        dictShopPrice.Add(kGoogleNonCSMawangTania, nPrice_3900);
        
        dictShopPrice.Add(kGoogleNonCSAwkRoomContainer, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSAwkMonsterContainer, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSInheritMonster, nPrice_5900);
        dictShopPrice.Add(kGoogleNonCSMawangBoostPackage, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSMawangCompletePackage, nPrice_33000);
        dictShopPrice.Add(kGoogleNonCSOriginalMawangPackage, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSAutoPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSDungeonPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSRoomPackage, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSMonsterPackage, nPrice_11000);
        dictShopPrice.Add(kGoogleNonCSMonsterFullPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSKrMWSkinPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSJpMWSkinPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSCnMWSkinPackage, nPrice_22000);
        dictShopPrice.Add(kGoogleNonCSBeachSkinPackage, nPrice_21000);
        dictShopPrice.Add(kGoogleNonCSHalloweenSkinPackage, nPrice_21000);

        dictShopPrice.Add(kGoogleNonCSTortureBasicPackage, nPrice_9900);
        dictShopPrice.Add(kGoogleNonCSTortureAdvancedPackage, nPrice_19000);
        dictShopPrice.Add(kGoogleNonCSTortureFullPackage, nPrice_29000);
        dictShopPrice.Add(kGoogleNonCSWinterSkinPackage, nPrice_21000);
        dictShopPrice.Add(kGoogleNonCSLittleSkinPackage, nPrice_21000);
        dictShopPrice.Add(kGoogleNonCSAdventureBasicPackage, nPrice_32000);   
        dictShopPrice.Add(kGoogleNonCSAdventureMasterPackage, nPrice_55000);
        dictShopPrice.Add(kGoogleNonCSAwakeIreaPackage,nPrice_5900);
        dictShopPrice.Add(kGoogleNonCSWeddingSkinPackage, nPrice_21000);
        dictShopPrice.Add(kGoogleNonCSMythStartPackage, nPrice_21000);
        dictShopPrice.Add(kGoogleNonCSMythFullPackage, nPrice_55000);
        dictShopPrice.Add(kGoogleNonCSAwakeViperPackage,nPrice_5900);

        dictShopPrice.Add(kGoogleNonCSDarkSkinPackage, nPrice_9900);
        dictShopPrice.Add(kGoogleNonCSLightSkinPackage, nPrice_9900);
    }

    public void TryInitialize()
    {
        // A failed initialization leaves m_StoreController null, so calling this again starts the
        // whole setup again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            return;
        }

        // Every product is registered as NonConsumable, so the stores treat each pack as a
        // one-time purchase.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kIDOriginalMawangPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSOriginalMawangPackage, GooglePlay.Name }, { kGoogleNonCSOriginalMawangPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 오리지널 우마왕 패키지
        builder.AddProduct(kIDOriginalAutoPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSAutoPackage, GooglePlay.Name }, { kGoogleNonCSAutoPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 오리지널 숙제 패키지

        builder.AddProduct(kIDOriginalMawangCompletePackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSMawangCompletePackage, GooglePlay.Name }, { kGoogleNonCSMawangCompletePackage, AppleAppStore.Name } });

        builder.AddProduct(kIDOriginalMawangBoostPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSMawangBoostPackage, GooglePlay.Name }, { kGoogleNonCSMawangBoostPackage, AppleAppStore.Name } });  //우마왕 스타글레이브 아카데미 오리지널 우마왕 부스터 패키지 issue#1953

        builder.AddProduct(kIDOriginalMonsterPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSMonsterPackage, GooglePlay.Name }, { kGoogleNonCSMonsterPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 오리지널 융합 패키지
        builder.AddProduct(kIDOriginalMonsterFullPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSMonsterFullPackage, GooglePlay.Name }, { kGoogleNonCSMonsterFullPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 오리지널 풀팩 패키지
        builder.AddProduct(kIDOriginalRoomPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSRoomPackage, GooglePlay.Name }, { kGoogleNonCSRoomPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 오리지널 특별한 방 패키지
        builder.AddProduct(kIDOriginalDungeonPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSDungeonPackage, GooglePlay.Name }, { kGoogleNonCSDungeonPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 오리지널 던젼 패키지
        builder.AddProduct(kIDOriginalMawangRebecca, ProductType.NonConsumable, new IDs { { kGoogleNonCSMawangRebecca, GooglePlay.Name }, { kGoogleNonCSMawangRebecca, AppleAppStore.Name } });  //우마왕 스타글레이브 아카데미 오리지널 레베카 패키지
        builder.AddProduct(kIDOriginalMawangEmma, ProductType.NonConsumable, new IDs { { kGoogleNonCSMawangEmma, GooglePlay.Name }, { kGoogleNonCSMawangEmma, AppleAppStore.Name } });  //우마왕 스타글레이브 아카데미 오리지널 에마 패키지
        builder.AddProduct(kIDOriginalMawangTania, ProductType.NonConsumable, new IDs { { kGoogleNonCSMawangTania, GooglePlay.Name }, { kGoogleNonCSMawangTania, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 오리지널 태니아 패키지
        builder.AddProduct(kIDOriginalMawangFloria, ProductType.NonConsumable, new IDs { { kGoogleNonCSMawangFloria, GooglePlay.Name }, { kGoogleNonCSMawangFloria, AppleAppStore.Name } }); //우마왕 스타글레이브 아카데미 오리지널 플로리아 패키지
        builder.AddProduct(kIDOriginalMawangMeriel, ProductType.NonConsumable, new IDs { { kGoogleNonCSMawangMeriel, GooglePlay.Name }, { kGoogleNonCSMawangMeriel, AppleAppStore.Name } }); //우마왕 스타글레이브 아카데미 오리지널 메리엘 패키지
        builder.AddProduct(kIDOriginalInheritMonster, ProductType.NonConsumable, new IDs { { kGoogleNonCSInheritMonster, GooglePlay.Name }, { kGoogleNonCSInheritMonster, AppleAppStore.Name } }); //우마왕 스타글레이브 아카데미 오리지널 몬스터 유전 패키지

        builder.AddProduct(kIDAwakeMawangFullPack, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwkMawangFullPackage, GooglePlay.Name }, { kGoogleNonCSAwkMawangFullPackage, AppleAppStore.Name } }); //우마왕 스타글레이브 아카데미 어웨이크 우마왕 풀팩
        builder.AddProduct(kIDAwakeRoomPack, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwkRoomPackage, GooglePlay.Name }, { kGoogleNonCSAwkRoomPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 어웨이크 방 패키지
        builder.AddProduct(kIDAwakeEquipmentPack, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwkEquipmentPackage, GooglePlay.Name }, { kGoogleNonCSAwkEquipmentPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 어웨이크 장비 패키지
        builder.AddProduct(kIDAwakeDungeonPack, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwkDungeonPackage, GooglePlay.Name }, { kGoogleNonCSAwkDungeonPackage, AppleAppStore.Name } }); //우마왕 스타글레이브 아카데미 어웨이크 던젼 패키지
        builder.AddProduct(kIDAwakeRoomContainer, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwkRoomContainer, GooglePlay.Name }, { kGoogleNonCSAwkRoomContainer, AppleAppStore.Name } }); //우마왕 스타글레이브 아카데미 어웨이크 방 컨테이너
        builder.AddProduct(kIDAwakeSkillPack, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwkSkillPackage, GooglePlay.Name }, { kGoogleNonCSAwkSkillPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 어웨이크 스킬 패키지
        builder.AddProduct(kIDAwakeMawangPack, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwkMawangPackage, GooglePlay.Name }, { kGoogleNonCSAwkMawangPackage, AppleAppStore.Name } }); //우마왕 스타글레이브 아카데미 어웨이크 우마왕 패키지
        builder.AddProduct(kIDAwakeMonsterContainer, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwkMonsterContainer, GooglePlay.Name }, { kGoogleNonCSAwkMonsterContainer, AppleAppStore.Name } }); //우마왕 스타글레이브 아카데미 어웨이크 몬스터 컨테이너

        builder.AddProduct(kIDKrMWSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSKrMWSkinPackage, GooglePlay.Name }, { kGoogleNonCSKrMWSkinPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 한국 고유 스킨 패키지
        builder.AddProduct(kIDJpMWSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSJpMWSkinPackage, GooglePlay.Name }, { kGoogleNonCSJpMWSkinPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 일본 고유 스킨 패키지
        builder.AddProduct(kIDCnMWSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSCnMWSkinPackage, GooglePlay.Name }, { kGoogleNonCSCnMWSkinPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 중국 고유 스킨 패키지

        builder.AddProduct(kIDBeachSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSBeachSkinPackage, GooglePlay.Name }, { kGoogleNonCSBeachSkinPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 비치 고유 스킨 패키지

        builder.AddProduct(kIDTortureBasicPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSTortureBasicPackage, GooglePlay.Name }, { kGoogleNonCSTortureBasicPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 고문 기초 패키지
        builder.AddProduct(kIDTortureAdvancedPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSTortureAdvancedPackage, GooglePlay.Name }, { kGoogleNonCSTortureAdvancedPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 고문 심화 패키지
        builder.AddProduct(kIDTortureFullPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSTortureFullPackage, GooglePlay.Name }, { kGoogleNonCSTortureFullPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 고문 풀팩 패키지

        builder.AddProduct(kIDHalloweenSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSHalloweenSkinPackage, GooglePlay.Name }, { kGoogleNonCSHalloweenSkinPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 할로윈 스킨 패키지

        builder.AddProduct(kIDWinterSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSWinterSkinPackage, GooglePlay.Name }, { kGoogleNonCSWinterSkinPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 연말연시 스킨 패키지

        builder.AddProduct(kIDLittleSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSLittleSkinPackage, GooglePlay.Name }, { kGoogleNonCSLittleSkinPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 미니 스킨 패키지

        // 2017-01-18 : Survey Pass
        builder.AddProduct(kIDAdventureBasicPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSAdventureBasicPackage, GooglePlay.Name }, { kGoogleNonCSAdventureBasicPackage, AppleAppStore.Name } });
        builder.AddProduct(kIDAdventureMasterPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSAdventureMasterPackage, GooglePlay.Name }, { kGoogleNonCSAdventureMasterPackage, AppleAppStore.Name } });
        // 2017-11-2 : Awake Focus Irea Pass
        builder.AddProduct(kIDAwakeIreaPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwakeIreaPackage, GooglePlay.Name }, { kGoogleNonCSAwakeIreaPackage, AppleAppStore.Name } });   //신규 각성 : 이레아

        // 2018-3-1 : Wedding Day
        builder.AddProduct(kIDWeddingSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSWeddingSkinPackage, GooglePlay.Name }, { kGoogleNonCSWeddingSkinPackage, AppleAppStore.Name } });

        // 2018-08-28 : Myth Drago Adventure
        builder.AddProduct(kIDMythStartPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSMythStartPackage, GooglePlay.Name }, { kGoogleNonCSMythStartPackage, AppleAppStore.Name } });
        builder.AddProduct(kIDMythFullPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSMythFullPackage, GooglePlay.Name }, { kGoogleNonCSMythFullPackage, AppleAppStore.Name } });

        // 2018-09-06 : Light & Dark Skin
        builder.AddProduct(kIDLightSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSLightSkinPackage, GooglePlay.Name }, { kGoogleNonCSLightSkinPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 빛 스킨 패키지
        builder.AddProduct(kIDDarkSkinPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSDarkSkinPackage, GooglePlay.Name }, { kGoogleNonCSDarkSkinPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 어둠 스킨 패키지

        // 2019-01-31 : Viper
        builder.AddProduct(kIDAwakeViperPackage, ProductType.NonConsumable, new IDs { { kGoogleNonCSAwakeViperPackage, GooglePlay.Name }, { kGoogleNonCSAwakeViperPackage, AppleAppStore.Name } });   //우마왕 스타글레이브 아카데미 각성 바이퍼 패키지

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        // Both references are set together only in OnInitialized, so this turns true only after a
        // successful initialization callback.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// The ShopID is resolved to the generic ID twice, once for the Google ID and once for GPGSMgr.
    /// Both resolutions must succeed for the price lookup not to throw.
    /// </summary>
    public void BuyProductByShopID(CC.ShopID eID)
    {
        // The display name comes from the "SHOP_" + ShopID strings key. The purchase is handed to
        // GPGSMgr with the Google ID, the generic ID and the price. The price lookup runs while
        // the arguments are built, so a ShopID without a price entry throws before
        // GPGSMgr.BuyProductID runs.
        GPGSMgr.single.BuyProductID(BData.GetStrings("SHOP_" + eID), GetGoogleFromID(GetIDFromShopID(eID)), GetIDFromShopID(eID), GetProductPriceTapTap(eID)); 
    }

    /// <summary>
    /// Maps a generic kID to its Google store ID by exact string match. An unmatched ID returns an
    /// empty string, which has no dictShopPrice entry. A null argument throws
    /// NullReferenceException at the first Equals call.
    /// </summary>
    public string GetGoogleFromID(string str)
    {
        if (str.Equals(kIDOriginalMawangPackage))
        {
            return kGoogleNonCSOriginalMawangPackage;
        }
        else if (str.Equals(kIDOriginalAutoPackage))
        {
            return kGoogleNonCSAutoPackage;
        }
        else if (str.Equals(kIDOriginalMawangCompletePackage))
        {
            return kGoogleNonCSMawangCompletePackage;
        }
        else if (str.Equals(kIDOriginalMawangBoostPackage))
        {
            return kGoogleNonCSMawangBoostPackage;
        }
        else if (str.Equals(kIDOriginalMonsterPackage))
        {
            return kGoogleNonCSMonsterPackage;
        }
        else if (str.Equals(kIDOriginalMonsterFullPackage))
        {
            return kGoogleNonCSMonsterFullPackage;
        }
        else if (str.Equals(kIDOriginalRoomPackage))
        {
            return kGoogleNonCSRoomPackage;
        }
        else if (str.Equals(kIDOriginalDungeonPackage))
        {
            return kGoogleNonCSDungeonPackage;
        }
        else if (str.Equals(kIDOriginalMawangRebecca))
        {
            return kGoogleNonCSMawangRebecca;
        }
        else if (str.Equals(kIDOriginalMawangEmma))
        {
            return kGoogleNonCSMawangEmma;
        }
        else if (str.Equals(kIDOriginalMawangTania))
        {
            return kGoogleNonCSMawangTania;
        }
        else if (str.Equals(kIDOriginalMawangFloria))
        {
            return kGoogleNonCSMawangFloria;
        }
        else if (str.Equals(kIDOriginalMawangMeriel))
        {
            return kGoogleNonCSMawangMeriel;
        }
        else if (str.Equals(kIDOriginalInheritMonster))
        {
            return kGoogleNonCSInheritMonster;
        }
        else if (str.Equals(kIDAwakeMawangFullPack))
        {
            return kGoogleNonCSAwkMawangFullPackage;
        }
        else if (str.Equals(kIDAwakeRoomPack))
        {
            return kGoogleNonCSAwkRoomPackage;
        }
        else if (str.Equals(kIDAwakeEquipmentPack))
        {
            return kGoogleNonCSAwkEquipmentPackage;
        }
        else if (str.Equals(kIDAwakeDungeonPack))
        {
            return kGoogleNonCSAwkDungeonPackage;
        }
        else if (str.Equals(kIDAwakeRoomContainer))
        {
            return kGoogleNonCSAwkRoomContainer;
        }
        else if (str.Equals(kIDAwakeSkillPack))
        {
            return kGoogleNonCSAwkSkillPackage;
        }
        else if (str.Equals(kIDAwakeMawangPack))
        {
            return kGoogleNonCSAwkMawangPackage;
        }
        else if (str.Equals(kIDAwakeMonsterContainer))
        {
            return kGoogleNonCSAwkMonsterContainer;
        }
        else if (str.Equals(kIDKrMWSkinPackage))
        {
            return kGoogleNonCSKrMWSkinPackage;
        }
        else if (str.Equals(kIDJpMWSkinPackage))
        {
            return kGoogleNonCSJpMWSkinPackage;
        }
        else if (str.Equals(kIDCnMWSkinPackage))
        {
            return kGoogleNonCSCnMWSkinPackage;
        }
        else if (str.Equals(kIDBeachSkinPackage))
        {
            return kGoogleNonCSBeachSkinPackage;
        }
        else if (str.Equals(kIDTortureBasicPackage))
        {
            return kGoogleNonCSTortureBasicPackage;
        }
        else if (str.Equals(kIDTortureAdvancedPackage))
        {
            return kGoogleNonCSTortureAdvancedPackage;
        }
        else if (str.Equals(kIDTortureFullPackage))
        {
            return kGoogleNonCSTortureFullPackage;
        }
        else if (str.Equals(kIDHalloweenSkinPackage))
        {
            return kGoogleNonCSHalloweenSkinPackage;
        }
        else if (str.Equals(kIDWinterSkinPackage))
        {
            return kGoogleNonCSWinterSkinPackage;
        }
        else if (str.Equals(kIDLittleSkinPackage))
        {
            return kGoogleNonCSLittleSkinPackage;
        }
        else if (str.Equals(kIDAdventureBasicPackage))
        {
            return kGoogleNonCSAdventureBasicPackage;
        }
        else if (str.Equals(kIDAdventureMasterPackage))
        {
            return kGoogleNonCSAdventureMasterPackage;
        }
        else if (str.Equals(kIDAwakeIreaPackage))
        {
            return kGoogleNonCSAwakeIreaPackage;
        }
        else if (str.Equals(kIDWeddingSkinPackage))
        {
            return kGoogleNonCSWeddingSkinPackage;
        }
        else if (str.Equals(kIDMythStartPackage))
        {
            return kGoogleNonCSMythStartPackage;
        }
        else if (str.Equals(kIDMythFullPackage))
        {
            return kGoogleNonCSMythFullPackage;
        }
        else if (str.Equals(kIDLightSkinPackage))
        {
            return kGoogleNonCSLightSkinPackage;
        }
        else if (str.Equals(kIDDarkSkinPackage))
        {
            return kGoogleNonCSDarkSkinPackage;
        }
        else if (str.Equals(kIDAwakeViperPackage))
        {
            return kGoogleNonCSAwakeViperPackage;
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// A ShopID without a case falls through to the empty-string return. A new pack needs a case
    /// here, a mapping in GetGoogleFromID, a dictShopPrice entry, an AddProduct call and a branch
    /// in RealProcess; missing any one breaks pricing, store setup or granting.
    /// </summary>
    public string GetIDFromShopID(CC.ShopID eID)
    {
        switch (eID)
        {
            case ShopID.eOriMawangPack: return kIDOriginalMawangPackage;
            case ShopID.eOriAutoPack: return kIDOriginalAutoPackage;
            case ShopID.eOriMawangFullPack: return kIDOriginalMawangCompletePackage;
            case ShopID.eOriBoostPack: return kIDOriginalMawangBoostPackage;
            case ShopID.eOriMonsterPack: return kIDOriginalMonsterPackage;
            case ShopID.eOriMonsterFullPack: return kIDOriginalMonsterFullPackage;
            case ShopID.eOriRoomPack: return kIDOriginalRoomPackage;
            case ShopID.eOriDungeonPack: return kIDOriginalDungeonPackage;
            case ShopID.eOriRebecca: return kIDOriginalMawangRebecca;
            case ShopID.eOriEmma: return kIDOriginalMawangEmma;
            case ShopID.eOriTania: return kIDOriginalMawangTania;
            case ShopID.eOriFloria: return kIDOriginalMawangFloria;
            case ShopID.eOriMeriel: return kIDOriginalMawangMeriel;
            case ShopID.eOriInheritMonster: return kIDOriginalInheritMonster;
            case ShopID.eAwkMawangPack: return kIDAwakeMawangPack;
            case ShopID.eAwkMawangFullPack: return kIDAwakeMawangFullPack;
            case ShopID.eAwkEquipPack: return kIDAwakeEquipmentPack;
            case ShopID.eAwkSkillPack: return kIDAwakeSkillPack;
            case ShopID.eAwkRoomPack: return kIDAwakeRoomPack;
            case ShopID.eAwkDungeonPack: return kIDAwakeDungeonPack;
            case ShopID.eAwkMonContainer: return kIDAwakeMonsterContainer;
            case ShopID.eAwkRoomContainer: return kIDAwakeRoomContainer;
            case ShopID.eKrMWSkinPack: return kIDKrMWSkinPackage;
            case ShopID.eJpMWSkinPack: return kIDJpMWSkinPackage;
            case ShopID.eCnMWSkinPack: return kIDCnMWSkinPackage;
            case ShopID.eBeachSkinPack: return kIDBeachSkinPackage;
            case ShopID.eTortureBasicPack: return kIDTortureBasicPackage;
            case ShopID.eTortureAdvancedPack: return kIDTortureAdvancedPackage;
            case ShopID.eTortureFullPack: return kIDTortureFullPackage;
            case ShopID.eHalloweenSkinPack: return kIDHalloweenSkinPackage;
            case ShopID.eWinterSkinPack: return kIDWinterSkinPackage;
            case ShopID.eLittleSkinPack: return kIDLittleSkinPackage;
            case ShopID.eAdventureBasicPack: return kIDAdventureBasicPackage;
            case ShopID.eAdventureMasterPack: return kIDAdventureMasterPackage;
            case ShopID.eAwkIreaPack: return kIDAwakeIreaPackage;
            case ShopID.eWeddingSkinPack: return kIDWeddingSkinPackage;
            case ShopID.eMythStartPack: return kIDMythStartPackage;
            case ShopID.eMythFullPack: return kIDMythFullPackage;
            case ShopID.eLightSkinPack: return kIDLightSkinPackage;
            case ShopID.eDarkSkinPack: return kIDDarkSkinPackage;
            case ShopID.eAwkViperPack: return kIDAwakeViperPackage;
        }
        return "";
    }


    /// <summary>
    /// Buys through Unity IAP directly, unlike BuyProductByShopID. When the store is not
    /// initialized, or the product is unknown or unavailable, it only logs. Exceptions are caught
    /// and logged, so the caller gets no outcome; a started purchase reports later through
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    private void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // Asynchronous: content is not granted here but in ProcessPurchase once the
                    // store confirms.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else { Debug.Log("BuyProductID FAIL. Not initialized."); }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public string GetProductPrice(CC.ShopID eID)
    {
        // Appends 元 to the integer from GetProductPriceTapTap. For eAwkDungeonPack the key is
        // "dm_awk_dungeon_pack", mapped to nPrice_33000 = 178, so this returns "178元".
        return GetProductPriceTapTap(eID).ToString()+"元";
    }

    public int GetProductPriceTapTap(CC.ShopID eID)
    {
        Debug.Log(eID);
        // Two lookups chain here: ShopID to generic ID, then generic ID to Google ID, which is the
        // dictShopPrice key. An ID missing from either table yields a key with no entry, and the
        // indexer throws KeyNotFoundException. Example: eOriEmma gives "originalmawangemma", then
        // "dm_ori_mw_emma", then nPrice_3900, which is 18.
        return dictShopPrice[GetGoogleFromID(GetIDFromShopID(eID))];
    }

    /// <summary>
    /// Only the iPhone and macOS players take the restore path; every other platform just logs.
    /// Restored transactions arrive through ProcessPurchase, and the callback here only reports
    /// whether the restore request finished.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // 애플 전용
        if(Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback's result only says the request ended. If nothing reaches
            // ProcessPurchase afterwards, there was nothing to restore.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Stores both references together; IsInitialized requires both to be non-null.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Shows the reason to the player as well as logging it. The static references remain null,
        // so a later TryInitialize retries from scratch.
        UIMgr.SetMsg("OnInitializeFailed InitializationFailureReason:" + error, true);
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool validPurchase = true; // Presume valid for platforms with no R.V.

        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            // On Google Play, result will have a single product enumerated.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            // Logging only; no field of these receipts affects what RealProcess grants.
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }
        if (validPurchase)
        {
            // Content is granted from definition.id, the generic kID string, not from the
            // productID values listed in the receipt. RealProcess therefore sees the same ID
            // whichever store made the sale.
            RealProcess(args.purchasedProduct.definition.id);
        }
        // You should indicate the result of the purchase processing.
        // When Processing.Complete is returned, IAPDemo will consider the result final and
        // not call this method again for the same purchase. If you are improperly validating
        // receipts (for example, due to a network error) and need the framework to retry validation,
        // return Processing.Pending instead. In all other cases, return Processing.Complete.
        return PurchaseProcessingResult.Complete;


    }

    /// <summary>
    /// Grants one pack by its generic ID. Only ProcessPurchase checks a receipt before calling in;
    /// TAPTAPRealProcess passes its ID straight through. Passing bSave false skips
    /// SaveManager.PlayerDataSave, leaving the save to the caller.
    /// </summary>
    public void RealProcess(string strID, bool bSave = true)
    {
        Debug.Log("buy Item Id : " + strID);

        // This runs before the ID is matched against any branch, so it also happens for
        // unrecognized IDs and for packs that return early as already held.
        GC.RefreshRebirthStoreFactor(true);

        if (String.Equals(strID, kIDOriginalMawangPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            // When CheckShopPurchase returns true, the method returns here. That is before
            // AddShopPurchase, the rewards, the save and the UI refresh, so a pack reported as
            // held gets none of them.
            if (GC.CheckShopPurchase(ShopID.eOriMawangPack)) { return; }

            GC.AddShopPurchase(ShopID.eOriMawangPack);
            ValueKey eKey = ValueKey.eOriMawangPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            // Each branch pairs a ShopID and a ValueKey of the same name. The pack data for eKey
            // drives the unlock loop and supplies strName for the completion message.
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                // The third argument is true only on the last detail; with three entries the calls
                // pass false, false, true. With an empty listDetail no call is made, so none
                // receives true.
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalAutoPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriAutoPack)) { return; }

            GC.AddShopPurchase(ShopID.eOriAutoPack);
            ValueKey eKey = ValueKey.eOriAutoPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalMawangCompletePackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriMawangFullPack)) { return; }

            GC.AddShopPurchase(ShopID.eOriMawangFullPack);
            ValueKey eKey = ValueKey.eOriMawangFullPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        // issue#1953 - 우마왕 부스터 팩
        else if (String.Equals(strID, kIDOriginalMawangBoostPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriBoostPack)) { return; }

            GC.AddShopPurchase(ShopID.eOriBoostPack);
            ValueKey eKey = ValueKey.eOriBoostPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalMonsterPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriMonsterPack)) { return; }

            GC.AddShopPurchase(ShopID.eOriMonsterPack);
            ValueKey eKey = ValueKey.eOriMonsterPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }

        else if (String.Equals(strID, kIDOriginalMonsterFullPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriMonsterFullPack)) { return; }

            GC.AddShopPurchase(ShopID.eOriMonsterFullPack);
            ValueKey eKey = ValueKey.eOriMonsterFullPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalRoomPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriRoomPack)) { return; }

            GC.AddShopPurchase(ShopID.eOriRoomPack);
            ValueKey eKey = ValueKey.eOriRoomPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalDungeonPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriDungeonPack)) { return; }

            GC.AddShopPurchase(ShopID.eOriDungeonPack);
            ValueKey eKey = ValueKey.eOriDungeonPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalMawangRebecca, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriRebecca)) { return; }

            GC.AddShopPurchase(ShopID.eOriRebecca);
            ValueKey eKey = ValueKey.eOriRebecca;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalMawangEmma, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriEmma)) { return; }

            GC.AddShopPurchase(ShopID.eOriEmma);
            ValueKey eKey = ValueKey.eOriEmma;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalMawangTania, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriTania)) { return; }

            GC.AddShopPurchase(ShopID.eOriTania);
            ValueKey eKey = ValueKey.eOriTania;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalMawangFloria, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriFloria)) { return; }

            GC.AddShopPurchase(ShopID.eOriFloria);
            ValueKey eKey = ValueKey.eOriFloria;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalMawangMeriel, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriMeriel)) { return; }

            GC.AddShopPurchase(ShopID.eOriMeriel);
            ValueKey eKey = ValueKey.eOriMeriel;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDOriginalInheritMonster, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eOriInheritMonster)) { return; }

            GC.AddShopPurchase(ShopID.eOriInheritMonster);
            ValueKey eKey = ValueKey.eOriInheritMonster;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAwakeMawangFullPack, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkMawangFullPack)) { return; }

            GC.AddShopPurchase(ShopID.eAwkMawangFullPack);
            ValueKey eKey = ValueKey.eAwkMawangFullPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAwakeRoomPack, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkRoomPack)) { return; }

            GC.AddShopPurchase(ShopID.eAwkRoomPack);
            ValueKey eKey = ValueKey.eAwkRoomPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAwakeEquipmentPack, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkEquipPack)) { return; }

            GC.AddShopPurchase(ShopID.eAwkEquipPack);
            ValueKey eKey = ValueKey.eAwkEquipPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAwakeDungeonPack, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkDungeonPack)) { return; }

            GC.AddShopPurchase(ShopID.eAwkDungeonPack);
            ValueKey eKey = ValueKey.eAwkDungeonPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAwakeRoomContainer, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkRoomContainer)) { return; }

            GC.AddShopPurchase(ShopID.eAwkRoomContainer);
            ValueKey eKey = ValueKey.eAwkRoomContainer;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAwakeSkillPack, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkSkillPack)) { return; }

            GC.AddShopPurchase(ShopID.eAwkSkillPack);
            ValueKey eKey = ValueKey.eAwkSkillPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAwakeMawangPack, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkMawangPack)) { return; }

            GC.AddShopPurchase(ShopID.eAwkMawangPack);
            ValueKey eKey = ValueKey.eAwkMawangPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAwakeMonsterContainer, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkMonContainer)) { return; }

            GC.AddShopPurchase(ShopID.eAwkMonContainer);
            ValueKey eKey = ValueKey.eAwkMonContainer;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }

        else if (String.Equals(strID, kIDKrMWSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eKrMWSkinPack)) { return; }

            GC.AddShopPurchase(ShopID.eKrMWSkinPack);
            ValueKey eKey = ValueKey.eKrMWSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDJpMWSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eJpMWSkinPack)) { return; }

            GC.AddShopPurchase(ShopID.eJpMWSkinPack);
            ValueKey eKey = ValueKey.eJpMWSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDCnMWSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eCnMWSkinPack)) { return; }

            GC.AddShopPurchase(ShopID.eCnMWSkinPack);
            ValueKey eKey = ValueKey.eCnMWSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }
            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDBeachSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eBeachSkinPack)) { return; }

            GC.AddShopPurchase(ShopID.eBeachSkinPack);
            ValueKey eKey = ValueKey.eBeachSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDTortureBasicPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eTortureBasicPack)) { return; }

            GC.AddShopPurchase(ShopID.eTortureBasicPack);
            ValueKey eKey = ValueKey.eTortureBasicPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }
            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDTortureAdvancedPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eTortureAdvancedPack)) { return; }

            GC.AddShopPurchase(ShopID.eTortureAdvancedPack);
            ValueKey eKey = ValueKey.eTortureAdvancedPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDTortureFullPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eTortureFullPack)) { return; }

            GC.AddShopPurchase(ShopID.eTortureFullPack);
            ValueKey eKey = ValueKey.eTortureFullPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDHalloweenSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eHalloweenSkinPack)) { return; }

            GC.AddShopPurchase(ShopID.eHalloweenSkinPack);
            ValueKey eKey = ValueKey.eHalloweenSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDWinterSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eWinterSkinPack)) { return; }

            GC.AddShopPurchase(ShopID.eWinterSkinPack);
            ValueKey eKey = ValueKey.eWinterSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDLittleSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eLittleSkinPack)) { return; }

            GC.AddShopPurchase(ShopID.eLittleSkinPack);
            ValueKey eKey = ValueKey.eLittleSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAdventureBasicPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            // From this pack on, branches also log "Already Have" before the early return. The
            // control flow is the same as in the branches above.
            if (GC.CheckShopPurchase(ShopID.eAdventureBasicPack)) { Debug.Log("Already Have " + strID) ; return; }

            GC.AddShopPurchase(ShopID.eAdventureBasicPack);
            ValueKey eKey = ValueKey.eAdventureBasicPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDAdventureMasterPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAdventureMasterPack)) { Debug.Log("Already Have " + strID); return; }

            GC.AddShopPurchase(ShopID.eAdventureMasterPack);
            ValueKey eKey = ValueKey.eAdventureMasterPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        // 2017-11-2 : Awake Focus Irea Pass
        else if (String.Equals(strID, kIDAwakeIreaPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkIreaPack)) { Debug.Log("Already Have " + strID); return; }

            GC.AddShopPurchase(ShopID.eAwkIreaPack);
            ValueKey eKey = ValueKey.eAwkIreaPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 도전 이벤트 1,2 클리어 처리
            GC.ChallengeBattleClear(ChallengeBattleKey.eCareMawang, 1);
            GC.ChallengeBattleClear(ChallengeBattleKey.eCareMawang, 2);

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        // 2018-3-1 : Wedding Day
        else if (String.Equals(strID, kIDWeddingSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eWeddingSkinPack)) { Debug.Log("Already Have " + strID); return; }

            GC.AddShopPurchase(ShopID.eWeddingSkinPack);
            ValueKey eKey = ValueKey.eWeddingSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDMythStartPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eMythStartPack)) { Debug.Log("Already Have " + strID); return; }

            GC.AddShopPurchase(ShopID.eMythStartPack);
            ValueKey eKey = ValueKey.eMythStartPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDMythFullPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eMythFullPack)) { Debug.Log("Already Have " + strID); return; }

            GC.AddShopPurchase(ShopID.eMythFullPack);
            ValueKey eKey = ValueKey.eMythFullPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }
            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }

            else if (String.Equals(strID, kIDLightSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eLightSkinPack)) { Debug.Log("Already Have " + strID); return; }

            GC.AddShopPurchase(ShopID.eLightSkinPack);
            ValueKey eKey = ValueKey.eLightSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else if (String.Equals(strID, kIDDarkSkinPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eDarkSkinPack)) { Debug.Log("Already Have " + strID); return; }

            GC.AddShopPurchase(ShopID.eDarkSkinPack);
            ValueKey eKey = ValueKey.eDarkSkinPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }

            else if (String.Equals(strID, kIDAwakeViperPackage, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
            if (GC.CheckShopPurchase(ShopID.eAwkViperPack)) { Debug.Log("Already Have " + strID); return; }

            GC.AddShopPurchase(ShopID.eAwkViperPack);
            ValueKey eKey = ValueKey.eAwkViperPack;

            // 패키지 내용 처리 : 코인
            GC.BuyRebirthStore(eKey);
            RebirthStorePackData dataPack = BData.GetRebirthStorePackData(eKey);
            for (int i = 0; i < dataPack.listDetail.Count; i++)
            {
                GC.UnlockRebirthStoreItem(eKey, dataPack.listDetail[i], i == dataPack.listDetail.Count - 1, false);
            }

            // 구입 완료 메세지 : 우마왕님! 오리지널 우마왕 세트를 구입해 주셔서 감사합니다!
            UIMgr.SetMsg(BData.GetStrings("UI0272").Replace("[V1]", dataPack.strName));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", strID));
            // Unrecognized IDs return before the save and both refresh steps, so nothing is
            // persisted or flagged for them.
            return;
        }

        // Reached only for a recognized pack that was not reported as held. Every early return
        // above skips this save.
        if (bSave)
        {
            SaveManager.PlayerDataSave();
        }

        // Either screen may be absent, hence the null checks. They are flagged only after the
        // rewards and the save, so any refresh they do comes afterwards.
        if (pageTitle.obj != null)
        {
            pageTitle.obj.bRefreshRebirthFactor = true;
        }

        if (PopupRebirthStore.single != null)
        {
            // bPurchased is set before RefreshList runs, so the list rebuilds with the flag
            // already raised.
            PopupRebirthStore.single.bPurchased = true;
            PopupRebirthStore.single.RefreshList(false, true);
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    public void TAPTAPRealProcess(string strID)
    {
        // Uses the default bSave of true, so each call saves player data whenever the ID is
        // recognized and not already held.
        RealProcess(strID);
    }

}
