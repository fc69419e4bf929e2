/*
 * Builds the client's registry of operation handlers. The constructor creates one instance of each
 * operation type and stores it in a matching read-only property. It then passes that same instance
 * to Add, inherited from BaseOperations, and calls ValidateOperations last. Callers reach a
 * specific handler through its typed property, while the base class holds the registered
 * collection. Order matters twice: each property must be assigned before it is passed to Add, or
 * null would be registered, and ValidateOperations runs after every Add so it sees the full set.
 */
using Obravel.Operations.CustomOperations;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Concrete operation set. It adds no behaviour of its own beyond filling the base collection
    /// and exposing typed shortcuts to the same objects.
    /// </summary>
    public class Operations : BaseOperations
    {
        /// <summary>
        /// All the work happens here, once per instance. Nothing is static, so two Operations
        /// objects each get their own separate handler instances.
        /// </summary>
        public Operations()
        {
            // First phase: instantiate every handler and keep it in its property. Because the
            // setters are private, this constructor is the only place these references are set, so
            // each property and its registered entry stay the same object for the life of the
            // instance.
            AuthenticateOp = new AuthenticateOperation();
            BuyItemOp = new BuyItemOperation();
            BuyResourcesOp = new BuyResourcesOperation();
            StartBuyResourcesOp = new StartBuyResourcesOperation();
            AcceptQuestOp =new AcceptQuestOperation();
            BuyHeroForPartyOp = new BuyHeroForPartyOperation();
            CancelQuestOp = new CancelQuestOperation();
            CastleLevelInfoOp = new CastleLevelInfoOperation();
            ChangeHeroOp = new ChangeHeroOperation();
            ChangeLanguageOp = new ChangeLanguageOperation();
            ChangeLocalQuestOp = new ChangeLocalQuestOperation();
            ChangeNameOp = new ChangeNameOperation();
            ChangeRelationOp = new ChangeRelationOperation();
            CheatOp = new CheatOperation();
            GetClientDataOp = new GetClientDataOperation();
            UpdateClientDataOp = new UpdateClientDataOperation();
            CompleteQuestOp = new CompleteQuestOperation();
            ConnectOp = new ConnectOperation();
            DisConnectOp = new DisConnectOperation();
            EnterTheTowerOp = new EnterTheTowerOperation();
            ExtendItemOp = new ExtendItemOperation();
            FinishLevelOp = new FinishLevelOperation();
            FinishRaidOp = new FinishRaidOperation();
            FinishTheDungeonOp = new FinishTheDungeonOperation();
            FinishTowerLevelOp = new FinishTowerLevelOperation();
            GameEventInfoListOp = new GameEventInfoListOperation();
            GameEventListOp = new GameEventListOperation();
            GameEventRewardOp = new GameEventRewardOperation();
            HeroesForPartyOp = new HeroesForPartyOperation();
            HeroProfileOp = new HeroProfileOperation();
            RatingListOp = new RatingListOperation();
            RegistrateOp = new RegistrateOperation();
            ReviveOp = new ReviveOperation();
            SellItemOp = new SellItemOperation();
            SendMessageOp = new SendMessageOperation();
            SyncStorageOp = new SyncStorageOperation();
            TalkNpcOp = new TalkNpcOperation();
            UnlockHeroOp = new UnlockHeroOperation();
            UnlockTheDungeonOp = new UnlockTheDungeonOperation();
            UpdateBaseItemsOp = new UpdateBaseItemsOperation();
            UpdateInventoryOp = new UpdateInventoryOperation();
            UpdateSocialFriendsOp = new UpdateSocialFriendsOperation();
            UpgradeSkillOp = new UpgradeSkillOperation();
            UploadClientLogsOp = new UploadClientLogsOperation();
            UseItemOp = new UseItemOperation();
            UserInfoOp = new UserInfoOperation();
            FriendOnlineOp = new FriendOnlineOperation();
            MagicBoxOp = new MagicBoxOperation();
            QuestListOp = new QuestListOperation();
            RelationListOp = new RelationListOperation();
            SocialShareOp = new SocialShareOperation();

            AchievementsOp = new AchievementsOperation();

            GetRecommendedCastleOp = new GetRecommendedCastleOperation();

            FyberTransactionOp = new FyberTransactionOperation();
            FyberOp = new FyberOperation();

            // The arena handlers are grouped here, again in the Add calls and again in the
            // property list. Keeping the three lists in step makes it easy to confirm that nothing
            // was created without also being registered.
            SetHeroForDefenderArenaOp = new SetHeroForDefenderArenaOperation();
            StartSingleArenaOp = new StartSingleArenaOperation();
            FinishSingleArenaOp = new FinishSingleArenaOperation();
            // The property is named GetSingleArenaHeroesOp but holds a
            // HandleGetSingleArenaHeroesOperation, so search for the type name with the Handle
            // prefix when tracing it.
            GetSingleArenaHeroesOp = new HandleGetSingleArenaHeroesOperation();

            UserHeroesOp = new UserHeroesOperation();


            // Second phase: register each handler with the base class, in the same order used for
            // creation. A new operation needs three edits: a property, an assignment above and an
            // Add call here, all before ValidateOperations. A property without an Add call would
            // still be reachable directly but would be absent from the base collection.
            Add(AuthenticateOp);
            Add(BuyItemOp);
            Add(BuyResourcesOp);
            Add(StartBuyResourcesOp);
            Add(AcceptQuestOp);
            Add(BuyHeroForPartyOp);
            Add(CancelQuestOp);
            Add(CastleLevelInfoOp);
            Add(ChangeHeroOp);
            Add(ChangeLanguageOp);
            Add(ChangeLocalQuestOp);
            Add(ChangeNameOp);
            Add(ChangeRelationOp);
            Add(CheatOp);
            Add(GetClientDataOp);
            Add(UpdateClientDataOp);
            Add(CompleteQuestOp);
            Add(ConnectOp);
            Add(DisConnectOp);
            Add(EnterTheTowerOp);
            Add(ExtendItemOp);
            Add(FinishLevelOp);
            Add(FinishRaidOp);
            Add(FinishTheDungeonOp);
            Add(FinishTowerLevelOp);
            Add(GameEventInfoListOp);
            Add(GameEventListOp);
            Add(GameEventRewardOp);
            Add(HeroesForPartyOp);
            Add(HeroProfileOp);
            Add(RatingListOp);
            Add(RegistrateOp);
            Add(ReviveOp);
            Add(SellItemOp);
            Add(SendMessageOp);

            Add(SyncStorageOp);
            Add(TalkNpcOp);
            Add(UnlockHeroOp);
            Add(UnlockTheDungeonOp);
            Add(UpdateBaseItemsOp);
            Add(UpdateInventoryOp);
            Add(UpdateSocialFriendsOp);
            Add(UpgradeSkillOp);
            Add(UploadClientLogsOp);
            Add(UseItemOp);
            Add(UserInfoOp);
            Add(FriendOnlineOp);
            Add(MagicBoxOp);
            Add(QuestListOp);
            Add(RelationListOp);
            Add(SocialShareOp);


            Add(AchievementsOp);
            Add(GetRecommendedCastleOp);

            Add(FyberTransactionOp);
            Add(FyberOp);

            Add(SetHeroForDefenderArenaOp);
            Add(StartSingleArenaOp);
            Add(FinishSingleArenaOp);
            Add(GetSingleArenaHeroesOp);

            Add(UserHeroesOp);

            // Runs only after the last Add, so whatever the base class checks is applied to the
            // complete set. Anything registered after this line would escape that check.
            ValidateOperations();
        }

        /// <summary>
        /// Each property is read-only from outside and refers to the exact instance registered
        /// above. Code using the property and code going through the base collection therefore act
        /// on one shared object.
        /// </summary>
        public AuthenticateOperation AuthenticateOp { get; private set; }
        public BuyItemOperation BuyItemOp { get; private set; }
        public BuyResourcesOperation BuyResourcesOp { get; private set; }
        public StartBuyResourcesOperation StartBuyResourcesOp { get; private set; }
        public AcceptQuestOperation AcceptQuestOp { get; private set; }
        public BuyHeroForPartyOperation BuyHeroForPartyOp { get; private set; }
        public CancelQuestOperation CancelQuestOp { get; private set; }
        public CastleLevelInfoOperation CastleLevelInfoOp { get; private set; }
        public ChangeHeroOperation ChangeHeroOp { get; private set; }
        public ChangeLanguageOperation ChangeLanguageOp { get; private set; }
        public ChangeLocalQuestOperation ChangeLocalQuestOp { get; private set; }
        public ChangeNameOperation ChangeNameOp { get; private set; }
        public ChangeRelationOperation ChangeRelationOp { get; private set; }
        public CheatOperation CheatOp { get; private set; }
        public GetClientDataOperation GetClientDataOp { get; private set; }
        public UpdateClientDataOperation UpdateClientDataOp { get; private set; }
        public CompleteQuestOperation CompleteQuestOp { get; private set; }
        public ConnectOperation ConnectOp { get; private set; }
        public DisConnectOperation DisConnectOp { get; private set; }
        public EnterTheTowerOperation EnterTheTowerOp { get; private set; }
        public ExtendItemOperation ExtendItemOp { get; private set; }
        public FinishLevelOperation FinishLevelOp { get; private set; }
        public FinishRaidOperation FinishRaidOp { get; private set; }
        public FinishTheDungeonOperation FinishTheDungeonOp { get; private set; }
        public FinishTowerLevelOperation FinishTowerLevelOp { get; private set; }
        public GameEventInfoListOperation GameEventInfoListOp { get; private set; }
        public GameEventListOperation GameEventListOp { get; private set; }
        public GameEventRewardOperation GameEventRewardOp { get; private set; }
        public HeroesForPartyOperation HeroesForPartyOp { get; private set; }
        public HeroProfileOperation HeroProfileOp { get; private set; }
        public RatingListOperation RatingListOp { get; private set; }
        public RegistrateOperation RegistrateOp { get; private set; }
        public ReviveOperation ReviveOp { get; private set; }
        public SellItemOperation SellItemOp { get; private set; }
        public SendMessageOperation SendMessageOp { get; private set; }
        public SyncStorageOperation SyncStorageOp { get; private set; }
        public TalkNpcOperation TalkNpcOp { get; private set; }
        public UnlockHeroOperation UnlockHeroOp { get; private set; }
        public UnlockTheDungeonOperation UnlockTheDungeonOp { get; private set; }
        public UpdateBaseItemsOperation UpdateBaseItemsOp { get; private set; }
        public UpdateInventoryOperation UpdateInventoryOp { get; private set; }
        public UpdateSocialFriendsOperation UpdateSocialFriendsOp { get; private set; }
        public UpgradeSkillOperation UpgradeSkillOp { get; private set; }
        public UploadClientLogsOperation UploadClientLogsOp { get; private set; }
        public UseItemOperation UseItemOp { get; private set; }
        public UserInfoOperation UserInfoOp { get; private set; }
        public FriendOnlineOperation FriendOnlineOp { get; private set; }
        public MagicBoxOperation MagicBoxOp { get; private set; }
        public QuestListOperation QuestListOp { get; private set; }
        public RelationListOperation RelationListOp { get; private set; }
        public SocialShareOperation SocialShareOp { get; private set; }

        public AchievementsOperation AchievementsOp { get; private set; }

        public GetRecommendedCastleOperation GetRecommendedCastleOp { get; private set; }

        //Fyber
        public FyberTransactionOperation FyberTransactionOp { get; private set; }
        public FyberOperation FyberOp { get; private set; }

        public SetHeroForDefenderArenaOperation SetHeroForDefenderArenaOp { get; private set; }
        public StartSingleArenaOperation StartSingleArenaOp { get; private set; }
        public FinishSingleArenaOperation FinishSingleArenaOp { get; private set; }
        public HandleGetSingleArenaHeroesOperation GetSingleArenaHeroesOp { get; private set; }

        //UserHeroes
        public UserHeroesOperation UserHeroesOp { get; private set; }
    }
}
