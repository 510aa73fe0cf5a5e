/*
 * Exposes application settings as typed static properties, each reading its key from the
 * appSettings section on every access and converting it on the spot. Nothing is cached in this
 * class. The conversion used decides what a missing key does: plain string properties return null
 * and Convert-based ones yield false or 0, while the Parse, Guid and Split ones throw. The class
 * holds no state, so the properties can be read in any order and from anywhere.
 */
using System;
using System.Configuration;

namespace GpsLocator
{
    /// <summary>
    /// Keys are looked up by the exact strings in the getters, and these do not always match the
    /// property names (see the search-index properties). Renaming a property therefore leaves its
    /// key unchanged unless the string is edited too.
    /// </summary>
    public static class Config
    {
        public static bool NotificationsEnabled
        {
            // Convert.ToBoolean returns false for a missing key (a null string) and accepts "true"
            // or "false" in any letter case. Any other text, such as "1" or "yes", throws a
            // FormatException on every read.
            get { return Convert.ToBoolean(ConfigurationManager.AppSettings["NotificationsEnabled"]); }
        }

        public static bool TaxonomizedContentEnabled
        {
            // Same conversion as the property above: absent means false, and text other than true
            // or false throws.
            get { return Convert.ToBoolean(ConfigurationManager.AppSettings["TaxonomizedContentEnabled"]); }
        }

        public static string NameDayXmlFileName
        {
            // Returned exactly as stored, with no trimming. The result is null when the key is
            // absent, so any path built from it has to allow for that.
            get { return ConfigurationManager.AppSettings["NameDayXmlFileName"]; }
        }

        public static string WhiteSpaceReplaceString
        {
            // Returned untrimmed, so leading or trailing spaces in the config value are part of
            // the string.
            get { return ConfigurationManager.AppSettings["WhiteSpaceReplaceString"]; }
        }

        public static Guid ArticleCommentsForumID
        {
            // The Guid constructor throws ArgumentNullException when the key is absent and
            // FormatException when the text is not a GUID. Accepted forms include 32 hex digits
            // with or without hyphens, braces or parentheses.
            get { return new Guid(ConfigurationManager.AppSettings["ArticleCommentsForumID"]); }
        }

        public static string FreeArticleFriendlyName
        {
            get { return ConfigurationManager.AppSettings["FreeArticleFriendlyName"]; }
        }




        public static int SecondToolbarLimit
        {
            // Convert.ToInt32 returns 0 for an absent key instead of throwing. Present text is
            // parsed with the current culture, so "12" gives 12, while "12.0" or a value above
            // Int32.MaxValue throws.
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["SecondToolbarLimit"]); }
        }

        public static int MaximalNumberOfTabs
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["MaximalNumberOfTabs"]); }
        }

        public static string NavigationRoot
        {
            get { return ConfigurationManager.AppSettings["NavigationRoot"]; }
        }

        public static string MainPageFeatureArticleCategory
        {
            get { return ConfigurationManager.AppSettings["MainPageFeatureArticleCategory"]; }
        }

        /// <summary>
        /// The count settings from here on use Convert.ToInt32, so a missing key reads as 0 rather
        /// than raising an error.
        /// </summary>
        public static int NumberOfLatestArticles
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["NumberOfLatestArticles"]); }
        }

        public static int NumberOfCategoryArticles
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["NumberOfCategoryArticles"]); }
        }

        public static int NumberOfRelatedArticles
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["NumberOfRelatedArticles"]); }
        }

        public static int NumberOfRelatedCompanies
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["NumberOfRelatedCompanies"]); }
        }

        public static int NumberOfArticlesPerPage
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["NumberOfArticlesPerPage"]); }
        }

        public static string[] HomeCategories
        {
            // Split(';') turns "a;b;c" into three entries and keeps empty ones, so "a;;b" gives
            // "a", "" and "b", and an empty value gives one empty string. A missing key makes
            // Split run on null and throw NullReferenceException. A new array is built on every
            // read, so changing the returned array does not affect later reads.
            get { return ConfigurationManager.AppSettings["HomeCategories"].Split(';'); }
        }
        public static string[] HomeCategoriesCBW
        {
            // Same splitting rules as HomeCategories; entries are not trimmed, so "a; b" yields "
            // b" with its leading space.
            get { return ConfigurationManager.AppSettings["HomeCategoriesCBW"].Split(';'); }
        }
        public static string[] HomeCategoriesProfit
        {
            // Same splitting rules and untrimmed entries as the two list properties above.
            get { return ConfigurationManager.AppSettings["HomeCategoriesProfit"].Split(';'); }
        }
        

        public static string BreakingNewsTaxonomy
        {
            get { return ConfigurationManager.AppSettings["BreakingNewsTaxonomy"]; }
        }

        public static int NumberOfBreakingNews
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["NumberOfBreakingNews"]); }
        }

        public static string SearchPage
        {
            get { return ConfigurationManager.AppSettings["SearchPage"]; }
        }

        public static string HomePage
        {
            get { return ConfigurationManager.AppSettings["HomePage"]; }
        }

        public static string UserProfile
        {
            get { return ConfigurationManager.AppSettings["UserProfile"]; }
        }

        public static string ServerUrl
        {
            get { return ConfigurationManager.AppSettings["ServerUrl"]; }
        }

 

        public static string MainPageArticleDetailNoIconsDown
        {
            get { return ConfigurationManager.AppSettings["MainPageArticleDetailNoIconsDown"]; }
        }

        public static string MainPageArticleDetailNoIconsAll
        {
            get { return ConfigurationManager.AppSettings["MainPageArticleDetailNoIconsAll"]; }
        }

        public static string MainPageArticleNotInCurrentArticles
        {
            get { return ConfigurationManager.AppSettings["MainPageArticleNotInCurrentArticles"]; }
        }

        public static string PortalName
        {
            get { return ConfigurationManager.AppSettings["PortalName"]; }
        }

        public static string BolPage
        {
            get { return ConfigurationManager.AppSettings["BolPage"]; }
        }

        public static string ProfitPage
        {
            get { return ConfigurationManager.AppSettings["ProfitPage"]; }
        }

        public static string CBWPage
        {
            get { return ConfigurationManager.AppSettings["CBWPage"]; }
        }
        public static string SingUp
        {
            get { return ConfigurationManager.AppSettings["SingUp"]; }
        }
        public static string SubscribeProfitPageUrl
        {
            get { return ConfigurationManager.AppSettings["SubscribeProfitPageUrl"]; }
        }
        public static string SubscribeBOLPageUrl
        {
            get { return ConfigurationManager.AppSettings["SubscribeBOLPageUrl"]; }
        }
        public static string PasswordResetPage
        {
            get { return ConfigurationManager.AppSettings["PasswordResetPage"]; }
        }
        public static string ErrorPage
        {
            get { return ConfigurationManager.AppSettings["ErrorPage"]; }
        }

        public static string LoginPage
        {
            get { return ConfigurationManager.AppSettings["LoginPage"]; }
        }
        public static string MainSearchIndex
        {
            get { return ConfigurationManager.AppSettings["MainSearchIndex"]; }
        }
        public static int ResultsPerPage
        {
            // Unlike the Convert.ToInt32 counts, int.Parse throws ArgumentNullException when the
            // key is missing, so this setting fails on read instead of returning 0.
            get { return int.Parse(ConfigurationManager.AppSettings["ResultsPerPage"]); }
        }
        public static string EventSearchIndex
        {
            get { return ConfigurationManager.AppSettings["EventSearchIndex"]; }
        }

        public static string CbwSearchIndex
        {
            // Reads the key "CBWSearchIndex", whose casing differs from the property name.
            get { return ConfigurationManager.AppSettings["CBWSearchIndex"]; }
        }

        public static string ProfitSearchIndex
        {
            get { return ConfigurationManager.AppSettings["ProfitSearchIndex"]; }
        }

        public static string BolSearchIndex
        {
            // Reads the key "BOLSearchIndex", whose casing differs from the property name.
            get { return ConfigurationManager.AppSettings["BOLSearchIndex"]; }
        }

        public static string ExchangeRatesUrl
        {
            get { return ConfigurationManager.AppSettings["ExchangeRatesUrl"]; }
        }

        public static string ExchangeRateCodeFilter
        {
            get { return ConfigurationManager.AppSettings["ExchangeRateCodeFilter"]; }
        }

        public static string RegionTaxonomyRootLinkName
        {
            get { return ConfigurationManager.AppSettings["RegionTaxonomyRootLinkName"]; }
        }

        public static string LocalityTaxonomyRootLinkName
        {
            get { return ConfigurationManager.AppSettings["LocalityTaxonomyRootLinkName"]; }
        }

        public static string SectorTaxonomyRootLinkName
        {
            get { return ConfigurationManager.AppSettings["SectorTaxonomyRootLinkName"]; }
        }


        public static string CompanyLinkFormat
        {
            // Returned raw; no formatting is applied in this class.
            get { return ConfigurationManager.AppSettings["CompanyLinkFormat"]; }
        }

        public static string RegionCompanyLinkFormat
        {
            get { return ConfigurationManager.AppSettings["RegionCompanyLinkFormat"]; }
        }

        public static string DistrictCompanyLinkFormat
        {
            get { return ConfigurationManager.AppSettings["DistrictCompanyLinkFormat"]; }
        }

        public static Guid BasicInformationSection
        {
            // Same Guid rules as ArticleCommentsForumID: a missing or malformed value throws on
            // every read.
            get { return new Guid(ConfigurationManager.AppSettings["BasicInformationSection"]); }
        }

        public static Guid TopExecutiveSection
        {
            get { return new Guid(ConfigurationManager.AppSettings["TopExecutiveSection"]); }
        }

        public static Guid StateSection
        {
            get { return new Guid(ConfigurationManager.AppSettings["StateSection"]); }
        }

        public static string NewsletterBolGroupName
        {
            get { return ConfigurationManager.AppSettings["NewsletterBolGroupName"]; }
        }

        public static string CompanyAdminStateEmailFrom
        {
            get { return ConfigurationManager.AppSettings["CompanyAdminStateEmailFrom"]; }
        }
        public static string QuestionFilledId
        {
            // Kept as a string, unlike the Guid-typed section and taxonomy ids, so its format is
            // not checked when it is read.
            get { return ConfigurationManager.AppSettings["QuestionFilledId"]; }
        }
        public static Guid TaxonomyMediaServices
        {
            // Throws on a missing or malformed value, like the other Guid settings.
            get { return new Guid(ConfigurationManager.AppSettings["TaxonomyMediaServices"]); }
        }

        public static Guid TaxonomyCompanyLocationQuestion
        {
            get { return new Guid(ConfigurationManager.AppSettings["TaxonomyCompanyLocationQuestion"]); }
        }

        public static string EmptyRole
        {
            // Role names are returned as raw strings and are null when absent.
            get { return ConfigurationManager.AppSettings["EmptyRole"]; }
        }

        public static string BronzeProfitRole
        {
            get { return ConfigurationManager.AppSettings["BronzeProfitRole"]; }
        }
        public static string BronzeCBWRole
        {
            get { return ConfigurationManager.AppSettings["BronzeCBWRole"]; }
        }
        public static string SilverRole
        {
            get { return ConfigurationManager.AppSettings["SilverRole"]; }
        }

        public static string GoldRole
        {
            get { return ConfigurationManager.AppSettings["GoldRole"]; }
        }


        public static decimal BronzeProfitRolePrice
        {
            // Convert.ToDecimal gives 0 for a missing key, so the price becomes zero instead of
            // raising an error. Text is parsed with the current culture, so the decimal separator
            // in the config must match the culture the process runs under.
            get { return Convert.ToDecimal(ConfigurationManager.AppSettings["BronzeProfitRolePrice"]); }
        }
        public static decimal BronzeCBWRolePrice
        {
            get { return Convert.ToDecimal(ConfigurationManager.AppSettings["BronzeCBWRolePrice"]); }
        }
        public static decimal SilverRolePrice
        {
            get { return Convert.ToDecimal(ConfigurationManager.AppSettings["SilverRolePrice"]); }
        }

        public static decimal GoldRolePrice
        {
            get { return Convert.ToDecimal(ConfigurationManager.AppSettings["GoldRolePrice"]); }
        }
        public static string MicroPostUrl
        {
            get { return ConfigurationManager.AppSettings["MicroPostUrl"]; }
        }
        public static int MicroPostTitleId
        {
            // A missing key reads as 0, as with the other Convert.ToInt32 settings.
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["MicroPostTitleId"]); }
        }
        #region SubscribeEmail

        public static string SubscribeEmail
        {
            get { return ConfigurationManager.AppSettings["SubscribeEmail"]; }
        }
        public static string NotificationEmail
        {
            get { return ConfigurationManager.AppSettings["NotificationEmail"]; }
        }

        public static string NotificationSubject
        {
            get { return ConfigurationManager.AppSettings["NotificationSubject"]; }
        }

        #region Invoice
        public static string InvoiceOrderFrom
        {
            get { return ConfigurationManager.AppSettings["InvoiceOrderFrom"]; }
        }

       
        #endregion

        #endregion
        public static string BOLCreateNewCompanyRequestEmailFrom
        {
            get { return ConfigurationManager.AppSettings["BOLCreateNewCompanyRequestEmailFrom"]; }
        }
        public static string BOLCreateNewCompanyRequestEmailTo
        {
            get { return ConfigurationManager.AppSettings["BOLCreateNewCompanyRequestEmailTo"]; }
        }

        public static string AtlantikNewsLink
        {
            get { return ConfigurationManager.AppSettings["AtlantikNewsLink"]; }
        }

        public static string AtlantikNewsLinkEng
        {
            get { return ConfigurationManager.AppSettings["AtlantikNewsLinkEng"]; }
        }

        public static double AtlantikNewsRefreshInterval
        {
            // Double.Parse uses the current culture and, unlike the integer settings, throws
            // ArgumentNullException for a missing key. The unit of the interval is not fixed in
            // this class.
            get { return  Double.Parse(ConfigurationManager.AppSettings["AtlantikNewsRefreshInterval"]); }
        }
        public static double CIANewsRefreshInterval
        {
            // Same parsing and missing-key behaviour as the interval above.
            get { return Double.Parse(ConfigurationManager.AppSettings["CIANewsRefreshInterval"]); }
        }
        public static bool CIAftpEnabled
        {
            // Unlike Convert.ToBoolean above, bool.Parse throws ArgumentNullException when the key
            // is absent instead of returning false. It accepts "true" or "false" in any casing,
            // with surrounding whitespace allowed.
            get { return bool.Parse(ConfigurationManager.AppSettings["CIAftpEnabled"]); }
        }
        public static string CIAftpServerIP
        {
            get { return ConfigurationManager.AppSettings["CIAftpServerIP"]; }
        }
        public static string CIAftpUserIDCZ
        {
            get { return ConfigurationManager.AppSettings["CIAftpUserIDCZ"]; }
        }
        public static string CIAftpUserIDEN
        {
            get { return ConfigurationManager.AppSettings["CIAftpUserIDEN"]; }
        }
        public static string CIAftpPasswordCZ
        {
            get { return ConfigurationManager.AppSettings["CIAftpPasswordCZ"]; }
        }
        public static string CIAftpPasswordEN
        {
            get { return ConfigurationManager.AppSettings["CIAftpPasswordEN"]; }
        }
        public static Guid CIAnewsSectionId
        {
            // Throws on a missing or malformed value, like the other Guid settings.
            get { return new Guid(ConfigurationManager.AppSettings["CIAnewsSectionId"]); }
        }

        #region Weather

        public static string WeatherServerFile
        {
            get { return ConfigurationManager.AppSettings["WeatherServerFile"]; }
        }
        public static string WeatherUser
        {
            get { return ConfigurationManager.AppSettings["WeatherUser"]; }
        }

        public static string WeatherPassword
        {
            get { return ConfigurationManager.AppSettings["WeatherPassword"]; }
        }

        public static double WeatherRefreshInterval
        {
            // Double.Parse with the current culture; a missing key throws.
            get { return double.Parse(ConfigurationManager.AppSettings["WeatherRefreshInterval"]); }
        }

        public static string WeatherEUskipCities
        {
            // Returned as a single unsplit string, unlike the semicolon lists such as
            // HomeCategories; no splitting is done here.
            get { return ConfigurationManager.AppSettings["WeatherEUskipCities"]; }
        }
        #endregion
        #region BourseInfo

        public static string BourseInfoWeb
        {
            get { return ConfigurationManager.AppSettings["BourseInfoWeb"]; }
        }
        public static string BourseInfoUser
        {
            get { return ConfigurationManager.AppSettings["BourseInfoUser"]; }
        }

        public static string BourseInfoPassword
        {
            get { return ConfigurationManager.AppSettings["BourseInfoPassword"]; }
        }

        public static double BourseInfoRefreshInterval
        {
            // Same double parsing as the other refresh intervals; a missing key throws.
            get { return double.Parse(ConfigurationManager.AppSettings["BourseInfoRefreshInterval"]); }
        }
        #endregion
        #region paysafe muzo payment

        public static int payMuzoPaymentMerchantNumber
        {
            // Convert.ToInt32 turns a missing key into merchant number 0 rather than an error.
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["payMuzoPaymentMerchantNumber"]); }
        }
        /// <summary>
        /// stanford cert CN
        /// </summary>
        public static string payMuzoStanfordCertCN
        {
            get { return ConfigurationManager.AppSettings["payMuzoStanfordCertCN"]; }
        }
        /// <summary>
        /// muzo cert CN
        /// </summary>
        public static string payMuzoMuzoCertCN
        {
            get { return ConfigurationManager.AppSettings["payMuzoMuzoCertCN"]; }
        }
        /// <summary>
        /// name of e-shop system
        /// </summary>
        public static string payMuzoSystem
        {
            get { return ConfigurationManager.AppSettings["payMuzoSystem"]; }
        }
        public static int payMuzoPaymentDueDays
        {
            // A missing key gives 0 days rather than an error.
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["payMuzoPaymentDueDays"]); }
        }
        #endregion

        public static string BusinessPortTag
        {
            get { return ConfigurationManager.AppSettings["BusinessPortTag"]; }
        }

        public static string ThirdPartyTag
        {
            get { return ConfigurationManager.AppSettings["ThirdPartyTag"]; }
        }
        public static string EventLinkFormat
        {
            get { return ConfigurationManager.AppSettings["EventLinkFormat"]; }
        }

        public static string EventRegistrationEmailFrom
        {
            get { return ConfigurationManager.AppSettings["EventRegistrationEmailFrom"]; }
        }
        public static string EventRegistrationEmailTo
        {
            get { return ConfigurationManager.AppSettings["EventRegistrationEmailTo"]; }
        }

        public static string AdminLoginPage
        {
            get { return ConfigurationManager.AppSettings["AdminLoginPage"]; }
        }
    }
}
