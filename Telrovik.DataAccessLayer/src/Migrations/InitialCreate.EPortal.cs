namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class InitialCreate : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Credentials",
                c => new
                    {
                        CredentialID = c.String(nullable: false, maxLength: 128),
                        CredentialServiceName = c.String(),
                        UserName = c.String(),
                        Value = c.String(),
                        MaskedValue = c.String(),
                        ClientID = c.String(maxLength: 128),
                        ProfileAssignment = c.String(),
                        IsDefault = c.Boolean(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        CreatedBy = c.String(),
                        CreatedAt = c.DateTime(),
                        UpdatedBy = c.String(),
                        UpdatedAt = c.DateTime(),
                        IndLoadVendor = c.Decimal(precision: 18, scale: 2),
                        VendorInfo = c.String(maxLength: 4000, unicode: false),
                    })
                .PrimaryKey(t => t.CredentialID);
            
            CreateTable(
                "dbo.eContracts",
                c => new
                    {
                        ContractID = c.Int(nullable: false, identity: true),
                        ContractNumber = c.String(maxLength: 32),
                        TermTypeID = c.Int(nullable: false),
                        StatusID = c.Int(nullable: false),
                        StartDate = c.DateTime(),
                        EndDate = c.DateTime(),
                        Comments = c.String(),
                        ForecastVolumeOriginal = c.Decimal(precision: 18, scale: 2),
                        ReforecastedVolume = c.Decimal(precision: 18, scale: 2),
                        BundleDiscount = c.String(maxLength: 32),
                        OrgTypeID = c.Int(),
                        OrganizationID = c.String(maxLength: 128),
                        EntityID = c.String(maxLength: 128),
                        ProfileID = c.String(maxLength: 128),
                        AccountManager = c.String(maxLength: 64),
                        ContractManager = c.String(maxLength: 64),
                        ShowChargesInContract = c.Boolean(),
                        HighLevelMapping = c.Boolean(),
                        EvergreenComments = c.String(),
                        AcceptedFileTypes = c.String(maxLength: 128),
                        AnomalyTypes = c.String(maxLength: 128),
                        PoTypeID = c.Int(),
                        UtilitySourceTypeID = c.Int(),
                        PaymentTerms = c.String(),
                        InvoicingMethod = c.String(maxLength: 20),
                        BillingComments = c.String(),
                        BillingContact = c.String(maxLength: 64),
                        InvoicingParty = c.String(maxLength: 64),
                        PONumber = c.String(maxLength: 64),
                        ProductComments = c.String(),
                        ProductGroupID = c.Int(),
                        CustomerDetails = c.String(maxLength: 4000, unicode: false),
                        UtilityDetails = c.String(maxLength: 4000, unicode: false),
                        ClientID = c.String(maxLength: 128),
                        ClientName = c.String(),
                        TaskID = c.Int(),
                        StepID = c.Int(),
                        CreatedBy = c.String(),
                        CreatedAt = c.DateTime(nullable: false),
                        UpdatedBy = c.String(),
                        UpdatedAt = c.DateTime(nullable: false),
                        eInvoicePayer = c.String(maxLength: 10),
                        eInvoicePayment = c.String(maxLength: 10),
                        eInvoiceReceive = c.String(maxLength: 10),
                        eInvoiceSource = c.String(maxLength: 10),
                        eInvoiceSend = c.String(maxLength: 10),
                    })
                .PrimaryKey(t => t.ContractID);
            
            CreateTable(
                "dbo.eContract_Product_Mapping",
                c => new
                    {
                        ContractProductMappingID = c.Int(nullable: false, identity: true),
                        ContractID = c.Int(nullable: false),
                        ProductID = c.Int(nullable: false),
                        IsActive = c.Boolean(),
                        CreatedBy = c.String(maxLength: 128),
                        CreatedAt = c.DateTime(),
                        UpdatedBy = c.String(maxLength: 128),
                        UpdatedAt = c.DateTime(),
                        MandatedProductId = c.String(maxLength: 128),
                        IsFlatDiscount = c.Boolean(),
                        Discount = c.Decimal(precision: 18, scale: 2),
                    })
                .PrimaryKey(t => t.ContractProductMappingID)
                .ForeignKey("dbo.eContracts", t => t.ContractID, cascadeDelete: true)
                .Index(t => t.ContractID);
            
            CreateTable(
                "dbo.eContractTermsProducts",
                c => new
                    {
                        ContractTermsProductID = c.Int(nullable: false, identity: true),
                        EffectiveDate = c.DateTime(),
                        TerminationDate = c.DateTime(),
                        ExpiredDate = c.DateTime(),
                        ServicesID = c.Int(),
                        ContractID = c.Int(),
                        VendorID = c.Int(),
                        CountryID = c.Int(),
                        StateID = c.Int(),
                        TermTypeID = c.Int(),
                        CommodityTypeID = c.Int(),
                        ProductID = c.Int(),
                        DefaultCost = c.Decimal(precision: 18, scale: 2),
                        DefaultUsage = c.Decimal(precision: 18, scale: 2),
                        DefaultRate = c.Decimal(precision: 18, scale: 2),
                        DefaultFlatDiscount = c.Decimal(precision: 18, scale: 2),
                        DefaultRateDiscount = c.Decimal(precision: 18, scale: 2),
                        CreatedBy = c.String(maxLength: 128),
                        CreatedAt = c.DateTime(),
                        UpdatedBy = c.String(maxLength: 128),
                        UpdatedAt = c.DateTime(),
                    })
                .PrimaryKey(t => t.ContractTermsProductID);
            
            CreateTable(
                "dbo.eContractUploads",
                c => new
                    {
                        ContractUploadID = c.Int(nullable: false, identity: true),
                        ContractID = c.Int(nullable: false),
                        AttachFileName = c.String(nullable: false, maxLength: 500),
                        FileExtension = c.String(maxLength: 200),
                        FileLocation = c.String(maxLength: 500),
                        DocName = c.String(maxLength: 200),
                        Description = c.String(maxLength: 4000, unicode: false),
                        CreatedBy = c.String(),
                        CreatedAt = c.DateTime(),
                        UpdatedBy = c.String(),
                        UpdatedAt = c.DateTime(),
                    })
                .PrimaryKey(t => t.ContractUploadID)
                .ForeignKey("dbo.eContracts", t => t.ContractID, cascadeDelete: true)
                .Index(t => t.ContractID);
            
            CreateTable(
                "dbo.ss_Manager_Vw_PowerPivot",
                c => new
                    {
                        ClientID = c.String(nullable: false, maxLength: 64),
                        ClientName = c.String(maxLength: 255, unicode: false),
                        GroupID = c.String(nullable: false, maxLength: 64),
                        CommodityID = c.Byte(nullable: false),
                        StatusID = c.Int(),
                        CommodityCode = c.String(maxLength: 4000, unicode: false),
                        Commodity = c.String(nullable: false, maxLength: 4000, unicode: false),
                        UtilityVendorID = c.String(maxLength: 64),
                        UtilityVendor = c.String(nullable: false, maxLength: 4000, unicode: false),
                        RateService = c.String(maxLength: 64),
                        RateClassID = c.String(maxLength: 64),
                        RateClass = c.String(maxLength: 4000, unicode: false),
                        AccountNumber = c.String(maxLength: 128, unicode: false),
                        AccountName = c.String(maxLength: 4000, unicode: false),
                        ParentAccount = c.String(maxLength: 4000, unicode: false),
                        ParentAccountID = c.String(maxLength: 12, unicode: false),
                        EntityID = c.String(nullable: false, maxLength: 64),
                        EntityName = c.String(maxLength: 4000, unicode: false),
                        BeginDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(),
                        ServiceAddr1 = c.String(maxLength: 4000, unicode: false),
                        ServiceAddr1a = c.String(maxLength: 4000, unicode: false),
                        ServiceAddr2 = c.String(maxLength: 4000, unicode: false),
                        ServiceCity = c.String(maxLength: 4000, unicode: false),
                        ServiceState = c.String(maxLength: 4000, unicode: false),
                        ServiceZipCode = c.String(maxLength: 4000, unicode: false),
                        ServiceCountry = c.String(maxLength: 4000, unicode: false),
                        Volume = c.Decimal(precision: 18, scale: 6),
                        UOM = c.String(maxLength: 4000, unicode: false),
                        Cost = c.Decimal(precision: 18, scale: 6),
                        Rate = c.Decimal(precision: 18, scale: 6),
                        ProfileID = c.String(nullable: false, maxLength: 20),
                        ProfileName = c.String(maxLength: 4000, unicode: false),
                        ContractTerm = c.String(maxLength: 4000, unicode: false),
                        ContractPSP = c.String(maxLength: 4000, unicode: false),
                        ContractID = c.Int(),
                        LastUpdated = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.GroupID)
                .Index(t => t.ClientID)
                .Index(t => t.CommodityID)
                .Index(t => t.UtilityVendorID)
                .Index(t => new { t.EntityID, t.BeginDate }, name: "ix_ss_Manager_Vw_PowerPivot_EntityIDBeginDate");
            
            CreateTable(
                "dbo.ep_prod_UtilityAccounts",
                c => new
                    {
                        TrueUp_pk = c.Int(nullable: false, identity: true),
                        ClientAccountID = c.Int(),
                        MasterAccount = c.String(),
                        ParentAccountNumber = c.String(),
                        ParentAccount = c.String(),
                        AccountStatus = c.String(),
                        AccountNumber = c.String(),
                        AccountName = c.String(),
                        ServiceCategory = c.String(),
                        MHefltySubCategory = c.String(),
                        BusinessFunction = c.String(),
                        EmployeeID = c.String(),
                        EmployeeName = c.String(),
                        ManagerEmployeeID = c.String(),
                        ManagerEmployeeName = c.String(),
                        ReportingEntityID = c.String(),
                        ReportingEntityName = c.String(),
                        Entity = c.String(),
                        EntityID = c.String(),
                        CommodityID = c.Int(nullable: false),
                        CommodityCode = c.String(),
                        Commodity = c.String(),
                        Service = c.String(),
                        ContractNumber = c.String(),
                        UtilityName = c.String(),
                        UtilityVendorID = c.String(),
                        RateClass = c.String(),
                        SrDirectorID = c.String(),
                        SrDirectorName = c.String(),
                        EffectiveDate = c.DateTime(nullable: false),
                        ExpirationDate = c.DateTime(),
                        Address1 = c.String(),
                        Address2 = c.String(),
                        City = c.String(),
                        StateCode = c.String(),
                        Zip = c.String(),
                        Country = c.String(),
                        GLNumber = c.String(),
                        GLDescr = c.String(),
                        EffectiveRate = c.String(),
                        Maintrackid = c.Long(nullable: false),
                        SourceDatabase = c.String(),
                        CostCenter = c.String(),
                        Budgetowner = c.String(),
                        BudgetownersMgr = c.String(),
                        Budgetownermgrsmgr = c.String(),
                        PODepartment = c.String(),
                        ConsumptionPremisesID = c.String(),
                        PaymentPremisesID = c.String(),
                        BillFormatHistroyXlate = c.String(),
                        AcceptsMedia = c.String(),
                        DeliveryMethod = c.String(),
                        ActiveAccount = c.String(),
                        UtilityStatus = c.String(),
                        RateSchedule = c.String(),
                        RateModifier1 = c.String(),
                        RateModifier2 = c.String(),
                        ParentAccountEffectiveDate = c.DateTime(),
                        ParentAccountExpirationDate = c.DateTime(),
                        VendorAccount = c.String(),
                        BillCode = c.String(),
                        TariffID = c.Int(),
                        CommodityServiceIDIsPrimary = c.String(),
                        CommodityIsPrimaryName = c.String(),
                        AddressUpdateDate = c.DateTime(),
                        AddressUpdatedBy = c.String(),
                        GISMapAccount = c.Int(),
                        AccountURL = c.String(),
                        MarketFundingAllowanceMinimum = c.Decimal(precision: 18, scale: 6),
                        MarketFundingAllowanceMaximum = c.Decimal(precision: 18, scale: 6),
                        MarketName = c.String(),
                        MarketRateSchedueID = c.Int(),
                        FinanceID = c.String(),
                        SearchKey = c.String(),
                        IsCAMUtilityAccount = c.Boolean(),
                        IsCAM1 = c.Boolean(),
                        IsCAM2 = c.Boolean(),
                        IsCAM3 = c.Boolean(),
                        IsCAM4 = c.Boolean(),
                        IsCAM5 = c.Boolean(),
                        IsDAWeekly = c.Boolean(),
                        Commoditytype = c.String(),
                        ProductShortName = c.String(),
                        BCMCo2Emissions = c.Decimal(precision: 16, scale: 6),
                        SupplierCo2Emissions = c.Decimal(precision: 16, scale: 6),
                        SupplierNoxEmissions = c.Decimal(precision: 16, scale: 6),
                        SupplierSo2Emissions = c.Decimal(precision: 16, scale: 6),
                        SupplierMercuryEmissions = c.Decimal(precision: 16, scale: 6),
                        PowerMix_Coal = c.Decimal(precision: 5, scale: 4),
                        PowerMix_Gas = c.Decimal(precision: 5, scale: 4),
                        PowerMix_Nuclear = c.Decimal(precision: 5, scale: 4),
                        PowerMix_Solar = c.Decimal(precision: 5, scale: 4),
                        PowerMix_Wind = c.Decimal(precision: 5, scale: 4),
                        PowerMix_Biomass = c.Decimal(precision: 5, scale: 4),
                        PowerMix_GeoThermal = c.Decimal(precision: 5, scale: 4),
                        PowerMix_WaterPower = c.Decimal(precision: 5, scale: 4),
                        PowerMix_Other = c.Decimal(precision: 5, scale: 4),
                        PowerMix_Oil = c.Decimal(precision: 5, scale: 4),
                        DefaultCommodityCode = c.String(),
                        DefaultCommodity = c.String(),
                        DefaultCommodityID = c.Int(),
                        AmrProviderSiteId = c.String(),
                        AmrChannel = c.String(),
                        MasterEntityID = c.String(),
                        ChargeStatus = c.String(),
                        ChargeStatusStart = c.DateTime(),
                        ChargeStatusReason = c.String(),
                        LastUpdatedDate = c.DateTime(),
                    })
                .PrimaryKey(t => t.TrueUp_pk)
                .Index(t => t.ClientAccountID, unique: true, name: "idx_client_account_id");
            
            CreateTable(
                "dbo.ep_BatchComponent",
                c => new
                    {
                        BatchComponentID = c.Int(nullable: false, identity: true),
                        componentTypeID = c.Int(),
                        componentName = c.String(maxLength: 500),
                        ComponentSortOrder = c.Decimal(precision: 18, scale: 2),
                        AwsChecksum = c.String(maxLength: 32),
                        IsFileContainer = c.Boolean(),
                        ParentID = c.Int(),
                        AwsBucket = c.String(maxLength: 250),
                        Format = c.String(maxLength: 10),
                        BucketRegion = c.String(maxLength: 25),
                        IsValid = c.Boolean(),
                        DateValidated = c.DateTime(),
                        IsCritical = c.Boolean(),
                        IsStaged = c.Boolean(),
                        TriggerImport = c.Boolean(),
                        ImportFileID = c.Int(),
                        DataSourceTypeID = c.Int(),
                        svrArchiveLocation = c.String(maxLength: 1000),
                        componentLocation = c.String(maxLength: 1000),
                        CreatedAt = c.DateTime(),
                        UpdatedAt = c.DateTime(),
                        CreatedBy = c.String(),
                        UpdatedBy = c.String(),
                    })
                .PrimaryKey(t => t.BatchComponentID);
            
            CreateTable(
                "dbo.ep_Meter",
                c => new
                    {
                        MeterPK = c.Int(nullable: false, identity: true),
                        MeterAlias = c.String(maxLength: 64),
                        ClientAccountID = c.Int(nullable: false),
                        MeterNumber = c.String(maxLength: 64),
                        SubHeading = c.String(maxLength: 64),
                        MeterDescr = c.String(maxLength: 256),
                        ServiceID = c.Int(),
                        VendMeterNumber = c.String(maxLength: 64),
                        StatusID = c.Int(),
                        Multiplier = c.Decimal(precision: 18, scale: 2),
                        Usage = c.Decimal(precision: 18, scale: 2),
                        NextReading = c.Decimal(precision: 18, scale: 2),
                        LastReading = c.Decimal(precision: 18, scale: 2),
                        BeginDateActual = c.DateTime(),
                        EndDateActual = c.DateTime(),
                        BeginDateBilled = c.DateTime(),
                        EndDateBilled = c.DateTime(),
                        CumulativeDD = c.Decimal(precision: 18, scale: 2),
                        CumulativeCDD = c.Decimal(precision: 18, scale: 2),
                        CheckCode = c.String(maxLength: 32, unicode: false),
                        ChecksumMismatch = c.Boolean(),
                        IsCurrent = c.Boolean(),
                        RateScheduleID = c.Int(),
                        MarketRateScheduleID = c.Int(),
                        MarketRateID = c.Decimal(precision: 18, scale: 2),
                        MarketRateComplete = c.Boolean(),
                        PrimaryRateID = c.Decimal(precision: 18, scale: 2),
                        PrimaryComplete = c.Boolean(),
                        PlanID = c.Int(),
                        PlanComplete = c.Boolean(),
                        IncomingRateID = c.Decimal(precision: 18, scale: 2),
                        IncomingComplete = c.Boolean(),
                        RevisedRateID = c.Decimal(precision: 18, scale: 2),
                        RevisedComplete = c.Boolean(),
                        RateModifier1 = c.Decimal(precision: 18, scale: 2),
                        RateModifier2 = c.Decimal(precision: 18, scale: 2),
                        AccuralCost = c.Decimal(precision: 18, scale: 2),
                        AccuralUsage = c.Decimal(precision: 18, scale: 2),
                        AccuralCostBilled = c.Decimal(precision: 18, scale: 2),
                        AccuralUsageBilled = c.Decimal(precision: 18, scale: 2),
                        BaseUseageFactor = c.Decimal(precision: 18, scale: 2),
                        OtherUseageFactor = c.Decimal(precision: 18, scale: 2),
                        UseageFactorOverRide = c.Decimal(precision: 18, scale: 2),
                        UseageFactorOverRideSource = c.String(maxLength: 64),
                        HasInvoiceData = c.Boolean(),
                        HasInterval = c.Boolean(),
                        ManualUpdate = c.Boolean(),
                        IsActive = c.Boolean(),
                        RevenueClassID = c.String(maxLength: 64),
                        RevenueClass = c.String(maxLength: 64),
                        LastUsedBy = c.String(maxLength: 128),
                        LastUpdatedDate = c.DateTime(),
                        IsUnMetered = c.Boolean(),
                        UnMeteredLocation = c.String(),
                        IsAMR = c.Boolean(),
                        logkey = c.Int(),
                        CommodityId = c.Int(),
                        CommodityCode = c.String(maxLength: 64),
                        ulevelName = c.String(maxLength: 40),
                        NomReferenceLevelID = c.Int(),
                        NomReferenceLevel = c.String(maxLength: 32),
                        DailyTransUtility = c.Decimal(precision: 18, scale: 2),
                        BaseLoad = c.Decimal(precision: 18, scale: 2),
                        SwingLoad = c.Decimal(precision: 18, scale: 2),
                        LoadFactor = c.Decimal(precision: 18, scale: 2),
                        AccuracyFactor = c.Decimal(precision: 18, scale: 2),
                        AMRProvider = c.String(maxLength: 8),
                        NDID = c.String(maxLength: 32),
                        AmrSiteID = c.String(maxLength: 64),
                        AmrMeterID = c.String(maxLength: 64),
                        Con_Edison_Metadata = c.String(maxLength: 400),
                        UtilityTransferCode = c.String(maxLength: 128),
                        EstCoincidentPeakResponsibility = c.Decimal(precision: 8, scale: 3),
                        EstClientDistributionLoss = c.Double(),
                        EstTLOS = c.Decimal(precision: 14, scale: 10),
                        EstILOS = c.Decimal(precision: 14, scale: 10),
                        EstJLOS = c.Decimal(precision: 14, scale: 10),
                        EstEnergyNorm = c.Double(),
                        EstDLOS = c.Decimal(precision: 14, scale: 10),
                        EstDLOSCap = c.Decimal(precision: 14, scale: 10),
                        EstDistributionCapacityPLC = c.Double(),
                        EstCapPLCTag = c.String(maxLength: 64),
                        EstCapPLCDateTime = c.DateTime(),
                        EstCapPLCValue = c.Decimal(precision: 14, scale: 10),
                        EstNYPA = c.Decimal(precision: 8, scale: 3),
                        EstTransCap = c.Decimal(precision: 8, scale: 3),
                        EstTransCapLine = c.Decimal(precision: 8, scale: 3),
                        EstCustomerCharge = c.Decimal(precision: 14, scale: 10),
                        EstMinimumCharge = c.Decimal(precision: 14, scale: 10),
                        EstSystemCongestionLBMP = c.Decimal(precision: 14, scale: 10),
                        EstCommodityCharge = c.Decimal(precision: 14, scale: 10),
                        EstliveSystemCongestionLBMP = c.Decimal(precision: 14, scale: 10),
                        EstlivecommodityCharge = c.Decimal(precision: 14, scale: 10),
                        SE_EnergyRate = c.Decimal(precision: 14, scale: 10),
                        SE_DemandRate = c.Decimal(precision: 14, scale: 10),
                        PodTypeId = c.Int(),
                    })
                .PrimaryKey(t => t.MeterPK)
                .Index(t => t.ClientAccountID, name: "idx_ep_meter_ClientAccountID")
                .Index(t => t.MeterAlias, name: "idx_ep_meter_MeterAlias")
                .Index(t => new { t.MeterAlias, t.CommodityId }, name: "idx_ep_meter_MeterAliasCommodity")
                .Index(t => t.MeterNumber, name: "idx_ep_meter_MeterNumber")
                .Index(t => t.NDID, name: "idx_ep_meter_NDID")
                .Index(t => t.CommodityId, name: "idx_ep_meter_comodity_id")
                .Index(t => t.PrimaryRateID, name: "idx_ep_meter_prirateid")
                .Index(t => t.SubHeading, name: "idx_ep_meter_subheading")
                .Index(t => t.Usage, name: "idx_ep_meter_usage")
                .Index(t => t.EstNYPA, name: "idx_ep_meter_EstNYPA")
                .Index(t => t.MeterPK, name: "ix_ep_Meter_MeterPK");
            
            CreateTable(
                "dbo.ep_MeterAttribute",
                c => new
                    {
                        AttributesPK = c.Int(nullable: false, identity: true),
                        MeterPK = c.Int(nullable: false),
                        MetersMapPK = c.Int(),
                        AttributeID = c.Int(nullable: false),
                        AttributeValue = c.String(maxLength: 64),
                        LastUpdatedBy = c.String(maxLength: 128),
                        LastUpdatedDate = c.DateTime(),
                        IsActive = c.Boolean(),
                    })
                .PrimaryKey(t => t.AttributesPK)
                .Index(t => t.AttributeValue, name: "idx_ep_MeterAttribute_AttributeValue")
                .Index(t => t.MeterPK, name: "idx_ep_MeterAttribute_MeterPK")
                .Index(t => t.MetersMapPK, name: "idx_ep_MeterAttribute_MetersMapPK");
            
            CreateTable(
                "dbo.ep_MetersMap",
                c => new
                    {
                        MetersMapPK = c.Int(nullable: false, identity: true),
                        MeterPK = c.Int(nullable: false),
                        LinkMeterFK = c.Int(),
                        ChildMeterFlag = c.Boolean(),
                        _ts = c.DateTime(precision: 7, storeType: "datetime2"),
                        CreatedAt = c.DateTime(precision: 7, storeType: "datetime2"),
                        CreatedBy = c.String(maxLength: 128),
                        UpdatedAt = c.DateTime(precision: 7, storeType: "datetime2"),
                        UpdatedBy = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.MetersMapPK)
                .Index(t => t.LinkMeterFK, name: "meterpklinkmeterfk")
                .Index(t => new { t.MeterPK, t.LinkMeterFK }, name: "metersmapuc1")
                .Index(t => t.MeterPK, name: "metersmapucmeterpk");
            
            CreateTable(
                "dbo.ep_MeterBilling",
                c => new
                    {
                        MeterDataPK = c.Int(nullable: false, identity: true),
                        MeterPK = c.Int(nullable: false),
                        AttributeID = c.Int(nullable: false),
                        AttributeValue = c.String(maxLength: 64),
                        MeterDate = c.DateTime(nullable: false),
                        VarianceFlag = c.Boolean(),
                        LastUsedBy = c.String(maxLength: 128),
                        LastUpdatedDate = c.DateTime(),
                        logkey = c.Int(),
                        MeterBilling__l_Key = c.Int(),
                        LatestMeterDataLogKey = c.Int(),
                        HistLogKey = c.Int(),
                        CreatedAt = c.DateTime(precision: 0),
                        CreatedBy = c.String(maxLength: 128),
                        UpdatedAt = c.DateTime(precision: 0),
                        UpdatedBy = c.String(maxLength: 128),
                        Variance_3_Months = c.Decimal(precision: 6, scale: 4),
                    })
                .PrimaryKey(t => t.MeterDataPK)
                .Index(t => t.MeterPK, name: "MeterPKMeterData")
                .Index(t => t.MeterDataPK, name: "idx_UserNameMeterData");
            
            CreateTable(
                "dbo.ep_MeterData_Detail",
                c => new
                    {
                        MeterData_Detail_PK = c.Int(nullable: false, identity: true),
                        MeterDataPK = c.Int(nullable: false),
                        AttributeID = c.Int(nullable: false),
                        AttributeValue = c.String(maxLength: 64),
                        MeterDate = c.DateTime(nullable: false),
                        VarianceFlag = c.Boolean(),
                        LastUsedBy = c.String(maxLength: 128),
                        LastUpdatedDate = c.DateTime(),
                        logkey = c.Int(),
                        BillingLogKey = c.Int(),
                        LatestMeterDataLogKey = c.Int(),
                        HistLogKey = c.Int(),
                        CreatedAt = c.DateTime(precision: 0),
                        CreatedBy = c.String(maxLength: 128),
                        UpdatedAt = c.DateTime(precision: 0),
                        UpdatedBy = c.String(maxLength: 128),
                        Variance_3_Months = c.Decimal(precision: 6, scale: 4),
                    })
                .PrimaryKey(t => t.MeterData_Detail_PK)
                .Index(t => t.MeterDataPK, name: "idx_MeterData");
            
            CreateTable(
                "dbo.ep_Usagehistory",
                c => new
                    {
                        MeterPK = c.Int(nullable: false),
                        DataDate = c.DateTime(nullable: false),
                        UsageKwh = c.Decimal(precision: 18, scale: 2),
                        DaysinDatePeriod = c.Int(),
                        AvgDailyKw = c.Decimal(precision: 10, scale: 2),
                        BaseLoad = c.Decimal(precision: 10, scale: 2),
                        LoadFactor = c.Decimal(precision: 10, scale: 2),
                        UsageCalc = c.Decimal(precision: 10, scale: 2),
                        UsageActual = c.Decimal(precision: 10, scale: 2),
                        IsActive = c.Boolean(),
                        CreatedAt = c.DateTime(precision: 0),
                        CreatedBy = c.String(maxLength: 128),
                        UpdatedAt = c.DateTime(precision: 0),
                        UpdatedBy = c.String(maxLength: 128),
                        rowguid = c.Guid(nullable: false),
                        _ts = c.DateTime(precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => new { t.MeterPK, t.DataDate })
                .Index(t => new { t.MeterPK, t.DataDate }, name: "pk_ep_usagehistory")
                .Index(t => t.rowguid, unique: true, name: "ep_usagehistorytrg");
            
            CreateTable(
                "dbo.EstReadings",
                c => new
                    {
                        AccountNumber = c.String(nullable: false, maxLength: 64),
                        MeterNumber = c.String(maxLength: 64),
                        BeginDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        FromDateTime = c.DateTime(nullable: false),
                        ToDateTime = c.DateTime(nullable: false),
                        HomestayUsage = c.Decimal(precision: 18, scale: 2),
                        ErrorCode = c.String(nullable: false, maxLength: 32),
                        ClientId = c.String(maxLength: 128),
                        PSPId = c.String(maxLength: 128),
                        ProfileId = c.String(nullable: false, maxLength: 128),
                        UtilityVendor = c.String(maxLength: 128),
                        HomestayPK = c.Int(),
                        InvoiceId = c.Int(),
                        UsageKwh = c.Decimal(precision: 18, scale: 2),
                        CreatedBy = c.String(),
                        CreatedAt = c.DateTime(),
                        UpdatedBy = c.String(),
                        UpdatedAt = c.DateTime(),
                    })
                .PrimaryKey(t => new { t.AccountNumber, t.BeginDate })
                .Index(t => t.ErrorCode);
            
            CreateTable(
                "dbo.ep_Supplier",
                c => new
                    {
                        ClientID = c.String(nullable: false, maxLength: 64),
                        SupplierID = c.String(nullable: false, maxLength: 64),
                        RecordID = c.String(maxLength: 64),
                        SupplierName = c.String(maxLength: 100),
                        SupplierAddr = c.String(maxLength: 100),
                        SupplierAddr2 = c.String(maxLength: 100),
                        SupplierCity = c.String(maxLength: 50),
                        SupplierState = c.String(maxLength: 50),
                        SupplierZipCode = c.String(maxLength: 20),
                        SupplierPhone = c.String(maxLength: 35),
                        SupplierFax = c.String(maxLength: 35),
                        SupplierEmail = c.String(maxLength: 50),
                        SupplierContact = c.String(maxLength: 50),
                        SupplierNotes = c.String(maxLength: 256),
                    })
                .PrimaryKey(t => new { t.ClientID, t.SupplierID });
            
            CreateTable(
                "dbo.ep_commentblob",
                c => new
                    {
                        CommentPK = c.Int(nullable: false, identity: true),
                        CommentKey = c.Long(nullable: false),
                        CommentBlob = c.String(),
                        CreatedAt = c.DateTime(precision: 7, storeType: "datetime2"),
                        CreatedBy = c.String(maxLength: 128),
                        UpdatedAt = c.DateTime(precision: 7, storeType: "datetime2"),
                        UpdatedBy = c.String(maxLength: 128),
                        logkey = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.CommentPK);
            
            CreateTable(
                "dbo.ep_Account",
                c => new
                    {
                        ClientAccountID = c.Int(nullable: false, identity: true),
                        AccountNumber = c.String(nullable: false, maxLength: 64),
                        GroupID = c.String(maxLength: 64),
                        ParentAccountNumber = c.String(maxLength: 64),
                        ClientID = c.String(maxLength: 128),
                        SpecialWorkCode = c.String(maxLength: 64),
                        ChargeStatus = c.Byte(),
                        ChargeStatusReason = c.String(maxLength: 64),
                        ChargeStatusStart = c.DateTime(),
                        EffectiveDate = c.DateTime(),
                        ExpirationDate = c.DateTime(),
                        GlNumber = c.String(maxLength: 64),
                        GLDescr = c.String(maxLength: 64),
                        RateAmount = c.Decimal(precision: 11, scale: 5),
                        billformathistoryXlate = c.String(maxLength: 255, unicode: false),
                        AssignedEntity = c.String(maxLength: 50),
                        FundPool = c.String(maxLength: 25),
                        RateSchedule = c.String(maxLength: 64),
                        Commodity_ID = c.String(maxLength: 16),
                        CommodityCode = c.String(maxLength: 16),
                        Commodity = c.String(maxLength: 64),
                        CommodityUOM = c.Byte(),
                        ContractNumber = c.String(maxLength: 32),
                        ContractProductMappingID = c.Int(),
                        AllowContractInvoicing = c.Boolean(),
                        BillFormatHistroyXlate = c.String(maxLength: 64),
                        AcceptsMedia = c.String(maxLength: 64),
                        DeliveryMethod = c.String(maxLength: 64),
                        PaymentPremisesID = c.String(maxLength: 64),
                        AccountFromDate = c.DateTime(precision: 0),
                        AccountToDate = c.DateTime(precision: 0),
                        SiteStatus = c.String(maxLength: 32),
                        SiteStatusReason = c.String(maxLength: 32),
                        SiteFromDate = c.DateTime(precision: 0),
                        SiteToDate = c.DateTime(precision: 0),
                        DefaultBillingDays = c.Int(),
                        ActiveAccount = c.Boolean(),
                        UtilityStatus = c.Byte(),
                        UtilityStatusReason = c.Byte(),
                        UtilityStatusDate = c.DateTime(precision: 0),
                        UtilityStatusToDate = c.DateTime(precision: 0),
                        MasterAccount = c.Boolean(),
                        VendorID = c.String(maxLength: 64),
                        VendorName = c.String(maxLength: 64),
                        VendorAccountNumber = c.String(maxLength: 64),
                        VendorMailCode = c.String(maxLength: 64),
                        VendorCycle = c.String(maxLength: 64),
                        VendorCycleID = c.String(maxLength: 8),
                        VendorServiceCategoryCodeID = c.String(maxLength: 255, unicode: false),
                        VendorPremiseNumber = c.String(maxLength: 64),
                        ServiceCategoryCodeID = c.String(maxLength: 255, unicode: false),
                        ServiceCategoryCodeOldVal = c.String(maxLength: 64),
                        AlgorithmName = c.String(maxLength: 128),
                        CostCenter = c.String(maxLength: 50),
                        Budgetowner = c.String(maxLength: 155),
                        BudgetownersMgr = c.String(maxLength: 150),
                        Budgetownermgrsmgr = c.String(maxLength: 100),
                        CreatedBy = c.String(maxLength: 128),
                        CreatedDate = c.DateTime(),
                        UpdatedDate = c.DateTime(),
                        IsStreetLight = c.Boolean(),
                        StreetLightCalculationType = c.Byte(),
                        StreetLightWattAmount = c.Int(),
                        UtilityParentAccountID = c.String(maxLength: 40),
                        UtilityChildAccountID = c.String(maxLength: 40),
                        RateUpdateComment = c.String(maxLength: 4000, unicode: false),
                        _ts = c.DateTime(precision: 7, storeType: "datetime2"),
                        rowguid = c.Guid(nullable: false),
                        AccountName = c.String(maxLength: 150),
                        StatusHold = c.Boolean(),
                        DataProvider = c.String(),
                        AccountTypeID = c.Int(),
                        MappedRateId = c.String(maxLength: 64),
                        MappedSupplierRateID = c.String(maxLength: 64),
                        EnergyCostOverride = c.Decimal(precision: 18, scale: 3),
                        NetOrGrossMetering = c.String(maxLength: 2),
                        UpdatedBy = c.String(maxLength: 128),
                        Consumption_PremisesID = c.String(maxLength: 64),
                        PL_Unit = c.String(maxLength: 240),
                        Market = c.String(maxLength: 64),
                        MeterIdCount = c.Int(),
                        CalcMarketLastMonth = c.Byte(),
                        CommComplete = c.Boolean(),
                        DistComplete = c.Boolean(),
                    })
                .PrimaryKey(t => t.ClientAccountID)
                .Index(t => new { t.AccountNumber, t.GroupID }, unique: true, name: "accountgroupuc");
            
            CreateTable(
                "dbo.ep_AccountMonthlyUsage",
                c => new
                    {
                        AccountMonthlyUsagePK = c.Int(nullable: false, identity: true),
                        ClientAccountID = c.Int(),
                        GroupID = c.String(maxLength: 128),
                        EntityID = c.String(maxLength: 128),
                        EntityName = c.String(maxLength: 128),
                        HierarchyKey = c.Long(),
                        HierarchyVal = c.String(maxLength: 100),
                        AccountID = c.String(maxLength: 100),
                        AccountName = c.String(maxLength: 128),
                        SiteStatus = c.String(maxLength: 32),
                        PriceMonitorStatus = c.String(maxLength: 128),
                        IsMaster = c.Boolean(),
                        IsCurrency = c.Boolean(),
                        PL_Unit = c.String(maxLength: 2),
                        CaptGroup = c.String(maxLength: 64),
                        StateCode = c.String(maxLength: 5),
                        IsStreetLight = c.Boolean(),
                        IsCAM1 = c.Boolean(),
                        IsCAM2 = c.Boolean(),
                        IsCAM3 = c.Boolean(),
                        IsCAM4 = c.Boolean(),
                        IsCAM5 = c.Boolean(),
                        ClientID = c.String(maxLength: 64),
                        ClientName = c.String(maxLength: 255, unicode: false),
                        CommodityID = c.Short(),
                        Commodity = c.String(maxLength: 4000, unicode: false),
                        ProfileID = c.String(maxLength: 64),
                        ProfileName = c.String(maxLength: 4000, unicode: false),
                        RateServiceID = c.String(maxLength: 64),
                        RateClassID = c.String(maxLength: 64),
                        UtilityName = c.String(maxLength: 128),
                        UtilityID = c.String(maxLength: 64),
                        AM = c.String(maxLength: 133),
                        CM = c.String(maxLength: 133),
                        ServiceAgreement = c.String(maxLength: 64),
                        LastReported = c.DateTime(precision: 0),
                        MeterCount = c.Int(),
                        InvoiceKey = c.Int(),
                        LastInvoiceDate = c.DateTime(precision: 0),
                        InvoiceDueDate = c.DateTime(precision: 0),
                        AccountFromDate = c.DateTime(nullable: false, precision: 0),
                        AccountToDate = c.DateTime(precision: 0),
                        IsActive = c.Boolean(),
                        NomUsage = c.Decimal(precision: 22, scale: 6),
                        CurrentRate = c.Decimal(precision: 22, scale: 6),
                        ContractRate = c.Decimal(precision: 22, scale: 6),
                        ContractNumber = c.String(maxLength: 32),
                        ContractStart = c.DateTime(precision: 0),
                        ContractEnd = c.DateTime(precision: 0),
                        AllowContractInvoicing = c.Boolean(),
                        LastUpdatedDate = c.DateTime(precision: 0),
                        ParentAccount = c.String(maxLength: 64),
                        MappedRateID = c.String(maxLength: 64),
                        SupplierRateId = c.String(maxLength: 64),
                        EnergyCostOverride = c.Decimal(precision: 22, scale: 6),
                        DataProvider = c.String(maxLength: 8),
                        HasRealTimeRate = c.Boolean(),
                        HasDayAheadRate = c.Boolean(),
                        IsUPCHourly = c.Boolean(),
                        NotOpenMarket = c.Boolean(),
                        IsSupplier = c.Boolean(),
                        ServiceAddr1 = c.String(maxLength: 128),
                        ServiceAddr2 = c.String(maxLength: 128),
                        ServiceCity = c.String(maxLength: 64),
                        ServiceState = c.String(maxLength: 16),
                        ServiceZipCode = c.String(maxLength: 16),
                        ClientIDName = c.String(maxLength: 64),
                        VendorIDName = c.String(maxLength: 64),
                    })
                .PrimaryKey(t => t.AccountMonthlyUsagePK)
                .Index(t => t.ClientAccountID, unique: true, name: "ixclientaccountid");
            
            CreateTable(
                "dbo.ep_Interval",
                c => new
                    {
                        token = c.Guid(nullable: false),
                        FromDateTime = c.DateTime(nullable: false),
                        ToDateTime = c.DateTime(),
                        ReadDateTime = c.DateTime(),
                        Quantity = c.Decimal(precision: 18, scale: 2),
                        Quantity_Temp = c.Decimal(precision: 18, scale: 2),
                        MeterDataPK = c.Int(nullable: false),
                        MeterPK = c.Int(),
                        ProfileID = c.String(maxLength: 20),
                        VendorID = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.token)
                .Index(t => t.MeterDataPK, name: "MeterDataIDInterval")
                .Index(t => new { t.ToDateTime, t.ReadDateTime }, name: "ToDateTime_Interval");
            
            CreateTable(
                "dbo.EstimationExportStaging",
                c => new
                    {
                        AccountNumber = c.String(nullable: false, maxLength: 64),
                        MeterNumber = c.String(nullable: false, maxLength: 64),
                        FromDateTime = c.DateTime(nullable: false),
                        ToDateTime = c.DateTime(nullable: false),
                        UsageReading = c.Decimal(precision: 18, scale: 6),
                        CostReading = c.Decimal(precision: 18, scale: 6),
                        ReadingType = c.Int(nullable: false),
                        UpdateBy = c.String(maxLength: 128),
                        DataProvider = c.String(maxLength: 8),
                        BatchId = c.String(nullable: false, maxLength: 128),
                        ClientID = c.String(maxLength: 128),
                        Status = c.String(maxLength: 128),
                        CreatedAt = c.DateTime(),
                        CreatedBy = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => new { t.AccountNumber, t.MeterNumber, t.FromDateTime, t.ToDateTime })
                .Index(t => t.Status);
            
            CreateTable(
                "dbo.ep_InvoiceLine",
                c => new
                    {
                        ep_pk = c.String(nullable: false, maxLength: 128),
                        InvoiceLine_PK = c.Int(nullable: false),
                        AccountNumber = c.String(maxLength: 512, unicode: false),
                        VendAcct = c.String(maxLength: 512, unicode: false),
                        MasterAccount = c.String(maxLength: 512, unicode: false),
                        ParentAccount = c.String(maxLength: 512, unicode: false),
                        EntityHierarchy = c.String(maxLength: 512, unicode: false),
                        RateClass = c.String(maxLength: 512, unicode: false),
                        Service = c.String(maxLength: 512, unicode: false),
                        UtilityProvider = c.String(maxLength: 512, unicode: false),
                        Settlement = c.String(maxLength: 512, unicode: false),
                        Vendor = c.String(maxLength: 512, unicode: false),
                        BillThrough = c.String(maxLength: 512, unicode: false),
                        BillStart = c.String(maxLength: 512, unicode: false),
                        BillEnd = c.String(maxLength: 512, unicode: false),
                        DocumentDate = c.String(maxLength: 512, unicode: false),
                        DocumentNumber = c.String(maxLength: 512, unicode: false),
                        UpdatedInvoice = c.String(maxLength: 512, unicode: false),
                        UsageUnitsDescription = c.String(maxLength: 512, unicode: false),
                        MeterNumber = c.String(maxLength: 512, unicode: false),
                        Commodity = c.String(maxLength: 512, unicode: false),
                        ServAddr = c.String(maxLength: 512, unicode: false),
                        Note = c.String(maxLength: 512, unicode: false),
                        UtilityNote = c.String(maxLength: 512, unicode: false),
                        InvoiceStatus = c.String(maxLength: 512, unicode: false),
                        InvoiceProcessType = c.String(maxLength: 512, unicode: false),
                        DueDate = c.String(maxLength: 512, unicode: false),
                        AcceptedDate = c.String(maxLength: 512, unicode: false),
                        ImportDate = c.String(maxLength: 512, unicode: false),
                        CreateDate = c.String(maxLength: 512, unicode: false),
                        UpdateDate = c.String(maxLength: 512, unicode: false),
                        NextReadDate = c.String(maxLength: 512, unicode: false),
                        AcceptedUnits = c.Decimal(precision: 18, scale: 6),
                        AmountLC = c.Decimal(precision: 18, scale: 6),
                        ServiceFromDate = c.String(maxLength: 512, unicode: false),
                        ServiceToDate = c.String(maxLength: 512, unicode: false),
                    })
                .PrimaryKey(t => t.ep_pk)
                .Index(t => t.ServiceToDate, name: "servicetodatectxinvoiceline")
                .Index(t => t.ServiceFromDate, name: "IDX_InvoiceServFromDateB")
                .Index(t => t.DocumentDate, name: "IDX_InvoiceDate")
                .Index(t => t.InvoiceProcessType, name: "IDX_InvoiceProcessType")
                .Index(t => t.AccountNumber, name: "IDX_InvoiceAccountNum")
                .Index(t => t.Commodity, name: "idx_InvoiceCommodity")
                .Index(t => t.DocumentNumber, name: "IDX_InvoiceDocNum");
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.eContractUploads", "ContractID", "dbo.eContracts");
            DropForeignKey("dbo.eContract_Product_Mapping", "ContractID", "dbo.eContracts");
            DropIndex("dbo.ep_usagehistory", "ep_usagehistorytrg");
            DropIndex("dbo.ep_usagehistory", "pk_ep_usagehistory");
            DropIndex("dbo.EstimationExportStaging", new[] { "Status" });
            DropIndex("dbo.EstReadings", new[] { "ErrorCode" });
            DropIndex("dbo.ep_Interval", "ToDateTime_Interval");
            DropIndex("dbo.ep_Interval", "MeterDataIDInterval");
            DropIndex("dbo.ep_MeterData_Detail", "idx_MeterData");
            DropIndex("dbo.ep_MeterBilling", "idx_UserNameMeterData");
            DropIndex("dbo.ep_MeterBilling", "MeterPKMeterData");
            DropIndex("dbo.ep_MetersMap", "metersmapucmeterpk");
            DropIndex("dbo.ep_MetersMap", "metersmapuc1");
            DropIndex("dbo.ep_MetersMap", "meterpklinkmeterfk");
            DropIndex("dbo.ep_MeterAttribute", "idx_ep_MeterAttribute_MetersMapPK");
            DropIndex("dbo.ep_MeterAttribute", "idx_ep_MeterAttribute_MeterPK");
            DropIndex("dbo.ep_MeterAttribute", "idx_ep_MeterAttribute_AttributeValue");
            DropIndex("dbo.ep_Meter", "ix_ep_Meter_MeterPK");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_EstNYPA");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_usage");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_subheading");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_prirateid");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_comodity_id");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_NDID");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_MeterNumber");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_MeterAliasCommodity");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_MeterAlias");
            DropIndex("dbo.ep_Meter", "idx_ep_meter_ClientAccountID");
            DropIndex("dbo.ep_Account", "accountgroupuc");
            DropIndex("dbo.ep_AccountMonthlyUsage", "ixclientaccountid");
            DropIndex("dbo.ep_prod_UtilityAccounts", "idx_client_account_id");
            DropIndex("dbo.ss_Manager_Vw_PowerPivot", "ix_ss_Manager_Vw_PowerPivot_EntityIDBeginDate");
            DropIndex("dbo.ss_Manager_Vw_PowerPivot", new[] { "UtilityVendorID" });
            DropIndex("dbo.ss_Manager_Vw_PowerPivot", new[] { "CommodityID" });
            DropIndex("dbo.ss_Manager_Vw_PowerPivot", new[] { "ClientID" });
            DropIndex("dbo.eContractUploads", new[] { "ContractID" });
            DropIndex("dbo.eContract_Product_Mapping", new[] { "ContractID" });
            DropIndex("dbo.ep_InvoiceLine", "IDX_InvoiceDocNum");
            DropIndex("dbo.ep_InvoiceLine", "idx_InvoiceCommodity");
            DropIndex("dbo.ep_InvoiceLine", "IDX_InvoiceAccountNum");
            DropIndex("dbo.ep_InvoiceLine", "IDX_InvoiceProcessType");
            DropIndex("dbo.ep_InvoiceLine", "IDX_InvoiceDate");
            DropIndex("dbo.ep_InvoiceLine", "IDX_InvoiceServFromDateB");
            DropIndex("dbo.ep_InvoiceLine", "servicetodatectxinvoiceline");
            DropTable("dbo.ep_InvoiceLine");
            DropTable("dbo.EstimationExportStaging");
            DropTable("dbo.ep_Interval");
            DropTable("dbo.ep_AccountMonthlyUsage");
            DropTable("dbo.ep_Account");
            DropTable("dbo.ep_commentblob");
            DropTable("dbo.ep_Supplier");
            DropTable("dbo.EstReadings");
            DropTable("dbo.ep_Usagehistory");
            DropTable("dbo.ep_MeterData_Detail");
            DropTable("dbo.ep_MeterBilling");
            DropTable("dbo.ep_MetersMap");
            DropTable("dbo.ep_MeterAttribute");
            DropTable("dbo.ep_Meter");
            DropTable("dbo.ep_BatchComponent");
            DropTable("dbo.ep_prod_UtilityAccounts");
            DropTable("dbo.ss_Manager_Vw_PowerPivot");
            DropTable("dbo.eContractUploads");
            DropTable("dbo.eContractTermsProducts");
            DropTable("dbo.eContract_Product_Mapping");
            DropTable("dbo.eContracts");
            DropTable("dbo.Credentials");
        }
    }
}
