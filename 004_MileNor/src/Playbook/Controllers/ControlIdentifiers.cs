/*
 * Gathers the string IDs of ribbon controls and groups into constant-only structs, one per ribbon
 * area or drop-down menu, so that callers use a named constant instead of a generated ID. Each
 * value starts with a prefix naming its control kind (gallery, button, split button, menu, edit
 * box, check box or group). The struct names pair each split button with a drop-down struct:
 * Utilities with UtilityDropDownControlIds, Reimport and RefreshData with their Catapult
 * drop-downs, and Refresh, FlipAllHorizontal and FlipAllVertical with the Refresh, FlipH and FlipV
 * drop-downs. These structs hold only constants and are never needed as values.
 */
namespace MileNor.Playbook.Controllers
{
  /// <summary>
  /// Library and Select are gallery controls and Add and Update are buttons, as their prefixes
  /// show.
  /// </summary>
  internal struct TemplateControlIds
  {
    public const string Library = "adxRibbonGallery_4d12e1229ddf4c5f83f69c190267eb01";
    public const string Select = "adxRibbonGallery_4048561b1c3046c4a8054e29d506329a";
    public const string Add = "adxRibbonButton_f312d132d43849209dc6f0df96fa5cca";
    public const string Update = "adxRibbonButton_04c72dc6d1894597853fe5463a3bf11d";
  }

  /// <summary>
  /// Export here is a different control from AdvancedControlIds.Export, so callers must qualify the
  /// name with the struct.
  /// </summary>
  internal struct FileManagementControlIds
  {
    public const string Export = "adxRibbonButton_009aed8e7b5c4386993012ff38ec506e";
    public const string Utilities = "adxRibbonSplitButton_9c50badb98d5417d87362b4343a56288";
  }

  internal struct UtilityDropDownControlIds
  {
    /// <summary>
    /// The menu that holds the three conversion and merge buttons below.
    /// </summary>
    public const string RibbonMenu = "adxRibbonMenu_ed19aeab989b4a40a889212e317ec0c0";
    public const string ConvertToPowerPoint = "adxRibbonButton_90ff899b21ea4f5989dcbd7d7573e230";
    public const string ConvertTemplate = "adxRibbonButton_977c00b160994d9baaced4df27e963e9";
    public const string MergeFiles = "adxRibbonButton_363f88e38e5345ae907c569fd217685f";
  }

  internal struct CatapultControlIds
  {
    public const string Reimport = "adxRibbonSplitButton_a3a09ad5fbee4392a70e139fcd35a3ee";
    public const string RefreshData = "adxRibbonSplitButton_4c9cd3149e044e6988a3cfaa9ad505a3";
  }

  /// <summary>
  /// Reimport, RefreshData, Refresh, FlipH and FlipV drop-downs share one shape: a RibbonMenu plus
  /// Drawing, Page and Document buttons. Each of these names has a different ID in each struct, so
  /// a bare Drawing or Page is ambiguous without the struct name.
  /// </summary>
  internal struct CatapultReimportDropDownControlIds
  {
    public const string RibbonMenu = "adxRibbonMenu_32dd6d810a1b4548aab004f48be34805";
    public const string Drawing = "adxRibbonButton_ce0f9a17246142b99032ddd6499cd80d";
    public const string Page = "adxRibbonButton_544fb93e437149af9680e0449a1878bd";
    public const string Document = "adxRibbonButton_e4820c5443c14755b27ab640375a1cf0";
  }

  internal struct CatapultRefreshDataDropDownControlIds
  {
    public const string RibbonMenu = "adxRibbonMenu_49562bc4bca74c50868c687e2b94b179";
    public const string Drawing = "adxRibbonButton_003a19b6d0164ad0962cc860b2dd9b9f";
    public const string Page = "adxRibbonButton_d906676294584865b4b1b749c169bad6";
    public const string Document = "adxRibbonButton_acf036b52387489b83915604cd213d25";
  }

  /// <summary>
  /// All three are split buttons, each paired by name with a drop-down struct listed below.
  /// </summary>
  internal struct DocumentControlIds
  {
    public const string Refresh = "adxRibbonSplitButton_51fbdd94d86647c7976a552ddaadffdd";
    public const string FlipAllVertical = "adxRibbonSplitButton_63c7388f0ada489cb6d372a8b99d3ab6";
    public const string FlipAllHorizontal = "adxRibbonSplitButton_a6ee1b87a44e4dc3b49bb12d63e57397";
  }

  internal struct RefreshDropDownControlIds
  {
    public const string RibbonMenu = "adxRibbonMenu_ca615795b4e34a8e8836cabb96752dd3";
    public const string Drawing = "adxRibbonButton_52b0e37f535a43f686e7601f4e416c1a";
    public const string Page = "adxRibbonButton_ae465bde94cc401e89a7a8f062ab9dec";
    public const string Document = "adxRibbonButton_27383ead870449d6bbb0cd54f3c32968";
  }

  internal struct FlipHDropDownControlIds
  {
    public const string RibbonMenu = "adxRibbonMenu_7616d339814a4b2cba36887c8179ca67";
    public const string Drawing = "adxRibbonButton_62d1cc768e4d4edeaff8ef1cb9e94453";
    public const string Page = "adxRibbonButton_8fa8c0214b104027aed449399283d804";
    public const string Document = "adxRibbonButton_43742e440c774085b0a4732d94ec797f";
  }

  internal struct FlipVDropDownControlIds
  {
    public const string RibbonMenu = "adxRibbonMenu_c0b13946b16e4c76b70d68d97a85ca3f";
    public const string Drawing = "adxRibbonButton_d504a93e6b3648d99ed068cdabe9a444";
    public const string Page = "adxRibbonButton_25394113bd2e4732b0d53f341b63fd66";
    public const string Document = "adxRibbonButton_5bb2da756da44fefb5d15748f526dba6";
  }

  internal struct AdvancedControlIds
  {
    public const string Manage = "adxRibbonButton_d7ee5c236bfa48f3b9afe75923ae8149";
    public const string Export = "adxRibbonButton_4420490f673c40b7b0142aedad448287";
  }

  /// <summary>
  /// One ID per ribbon group. Groups such as Templates, FileManagement, Catapult, Advanced,
  /// Numbering and QuickSettings have matching control structs in this file.
  /// </summary>
  internal struct RibbonGroupIds
  {
    public const string Templates = "adxRibbonGroup_a340374ee59349bca44ffc6b32f08383";
    public const string Drawing = "adxRibbonGroup_73dd0c9216e344ecad2468250df70f1b";
    public const string Document = "adxRibbonGroup_2a4583cfb1554b078702b31eedc9cf36";
    public const string Numbering = "adxRibbonGroup_f6d5373760214fe78975dd1606ccaadf";
    public const string QuickSettings = "adxRibbonGroup_3650accb30614a99a2a15f8b4b958bfc";
    public const string FileManagement = "adxRibbonGroup_071f98ff95b44617a1e890581fa16e79";
    public const string Catapult = "adxRibbonGroup_0fc334082e584e9bba861bc5a3589eca";
    public const string Advanced = "adxRibbonGroup_7c95a4d8d52144d79eb26d87d0883b57";
  }

  internal struct NumberingControlIds
  {
    /// <summary>
    /// StartNumber is an edit box. The other three are check boxes holding on/off options.
    /// </summary>
    public const string StartNumber = "adxRibbonEditBox_a21c3987727b4472afd40d742a2eb770";
    public const string SkipDrawing = "adxRibbonCheckBox_ef3509937e404c55aed45c6380d19f89";
    public const string ResetPage = "adxRibbonCheckBox_0720a47770f5463c8320a4bc54870560";
    public const string ResetAllPages = "adxRibbonCheckBox_42bab8b34c204b7486466746ba69cf8f";
  }

  internal struct QuickSettingsControlIds
  {
    /// <summary>
    /// The only control in the QuickSettings group that has a constant here.
    /// </summary>
    public const string RemoveBackground = "adxRibbonCheckBox_9c859a30d09b40d6b0ef9dee38c0af31";
  }
}
