namespace MyGame
{
    /// <summary>
    /// UI form ids; each value is the Id of its row in the UIForm data table.
    /// </summary>
    public enum UIFormId
    {
        DialogForm = 1,
        ConnectForm,
        MainGameMenuForm,
        MainMenuForm,
        SelectModeForm,
        ClassicModeForm,
        ChallengeModeForm,
        MarathonModeForm,
        DuelModeForm,
        SelectDuelForm,
        AnswerForm,
        AdvertiseForm,
        SettlementForm,
        StatisticsForm,
        CardShopForm,
        LookOverCardForm,
        SelectHaveCardForm,
        PreviewHaveCardForm,
        ShopForm,
        RankForm,
        PlayerForm,
        OtherForm,
        EditNameForm,
        SettingForm
    }
}
