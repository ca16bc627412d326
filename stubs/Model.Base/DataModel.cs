// Stand-in for the vendor's Base data model: the context class and the entity and input types that the services
// name. Each type keeps whatever fields a client sends (BusinessEntity); members are declared only where the services read them.
using System.Collections.Generic;
using Personify.DataServices.Common.Interfaces;

namespace Personify.DataServices.EF.Model.Base.DataModel
{
    public class PersonifyEntitiesBase
    {
    }

    public class AddCommitteeMembersInput : BusinessEntity { }
    public class AddListOfProductsToCartInput : BusinessEntity { }
    public class AddShoppingCartItemAndQuestionnaireInput : BusinessEntity { }
    public class AddUpdateSocialEngagementDataInput : BusinessEntity { }
    public class AffiliateRosterInput : BusinessEntity { }
    public class AuthorizePersonifyUserInput : BusinessEntity { }
    public class CalculateShippingAndTaxForCartInput : BusinessEntity { }
    public class CancelOrderInput : BusinessEntity { }
    public class CommitteeRosterInput : BusinessEntity { }
    public class ConvertCurrencyAmountListInput : BusinessEntity { }
    public class CreateAndSaveOrderForSimpleProductsInput : BusinessEntity { }
    public class CreateOrderInput : BusinessEntity { }
    public class CreateShoppingCartOrderInput : BusinessEntity { }
    public class CusInvolvementInfoInput : BusinessEntity { }
    public class CustomerAddressesInput : BusinessEntity { }
    public class CustomerCreditCardInput : BusinessEntity { }
    public class CustomerPrimaryAddressesInput : BusinessEntity { }
    public class DeleteCusImageInput : BusinessEntity { }
    public class DeleteCusRelatedDocumentInput : BusinessEntity { }
    public class DeleteCustomerCreditCardInput : BusinessEntity { }
    public class DeleteNominationAttachmentInput : BusinessEntity { }
    public class DeleteNominationInput : BusinessEntity { }
    public class DeleteWebShoppingCartItemsInput : BusinessEntity { }

    public class DownloadFolderInput : BusinessEntity
    {
        public string DownloadResourceType { get; set; }
        public string FolderName { get; set; }
        public int? CompressionLevel { get; set; }
        public List<DownloadFileName> FileNames { get; set; }
    }

    public class DownloadFileName
    {
        public string FileName { get; set; }
        public string FileAlias { get; set; }
    }

    public class EmailInput : BusinessEntity { }
    public class GDPRConsentInput : BusinessEntity { }
    public class GeneralBlankInput : BusinessEntity { }
    public class GeneralStringOutput : BusinessEntity { }
    public class GetAwardsProgramListingInput : BusinessEntity { }
    public class GetAwardsProgramNavigationBarInput : BusinessEntity { }
    public class GetBestRateStructureForCustomerInput : BusinessEntity { }
    public class GetBiographyInfoInput : BusinessEntity { }
    public class GetBoughtThisBoughtThatInput : BusinessEntity { }
    public class GetCacheStatusInput : BusinessEntity { }
    public class GetCommitteeDefaultsInput : BusinessEntity { }
    public class GetCurrencyCodesInput : BusinessEntity { }
    public class GetCusCertificationDetailsInput : BusinessEntity { }
    public class GetCusCertificationsInput : BusinessEntity { }
    public class GetCusCommunicationMethodListInput : BusinessEntity { }
    public class GetCusDonationHistoryInput : BusinessEntity { }
    public class GetCusHistoricalOrderInput : BusinessEntity { }
    public class GetCustomerAuditInfoInput : BusinessEntity { }
    public class GetCustomerInfoFromTokenInSSOInput : BusinessEntity { }
    public class GetCustomerNameFromSSOInput : BusinessEntity { }
    public class GetCustomerNominationsInput : BusinessEntity { }
    public class GetCustomerOrderBalanceInput : BusinessEntity { }
    public class GetCustomerReviewsInput : BusinessEntity { }
    public class GetDcdFileInfoInput : BusinessEntity { }
    public class GetDcdFileInfoListInput : BusinessEntity { }
    public class GetDonationsListingInput : BusinessEntity { }
    public class GetExhibitorForMeetingProductInput : BusinessEntity { }
    public class GetFeaturedCategoryInput : BusinessEntity { }
    public class GetFeaturedProductInput : BusinessEntity { }
    public class GetGroupPurchaseSummaryInput : BusinessEntity { }
    public class GetLegendIconsInput : BusinessEntity { }
    public class GetMeetingCalendarInput : BusinessEntity { }
    public class GetMeetingDetailInput : BusinessEntity { }
    public class GetMeetingQuickInfoInput : BusinessEntity { }
    public class GetMeetingSessionDatesInput : BusinessEntity { }
    public class GetMeetingSessionTracksInput : BusinessEntity { }
    public class GetMeetingSessionsInput : BusinessEntity { }
    public class GetMemberBenefitsInput : BusinessEntity { }
    public class GetMemberDirectoryDetailInput : BusinessEntity { }
    public class GetMemberDirectorySearchInput : BusinessEntity { }
    public class GetMemberDirectoryStructureInput : BusinessEntity { }
    public class GetMemberSubProductsInput : BusinessEntity { }
    public class GetMembershipOrderPreviewInput : BusinessEntity { }
    public class GetOnlineReportGenerateUrlInput : BusinessEntity { }
    public class GetPageContentSuggestedInput : BusinessEntity { }
    public class GetPayPalServerCredentialsInput : BusinessEntity { }
    public class GetPaymentTypeInput : BusinessEntity { }
    public class GetProductRelatedFilesInput : BusinessEntity { }
    public class GetProductRelatedLinksInput : BusinessEntity { }
    public class GetProductsByIDInput : BusinessEntity { }
    public class GetProfileSuggestedInput : BusinessEntity { }
    public class GetReceiptOrdersSummaryInput : BusinessEntity { }
    public class GetReportURLInput : BusinessEntity { }
    public class GetSSOCustomerByTokenInput : BusinessEntity { }
    public class GetShoppingCartOrderInput : BusinessEntity { }
    public class GetZipLinkedChaptersInput : BusinessEntity { }
    public class InvalidateCacheInput : BusinessEntity { }
    public class MeetingRegistrationInput : BusinessEntity { }
    public class MobileAddToCartInput : BusinessEntity { }
    public class MobileApplyPaymentAndSaveOrderInput : BusinessEntity { }
    public class MobileContactActivityDetail : BusinessEntity { }
    public class MobileDeleteAddressInput : BusinessEntity { }
    public class MobileDeleteCommunicationInput : BusinessEntity { }
    public class MobileFullProfile : BusinessEntity { }
    public class MobileGetAutheBusinessURLInput : BusinessEntity { }
    public class MobileGetContactItemDetailInput : BusinessEntity { }
    public class MobileGetContactListingInput : BusinessEntity { }
    public class MobileGetCustomerPreferencesInput : BusinessEntity { }
    public class MobileGetDirectoryListingInput : BusinessEntity { }
    public class MobileGetEmployeeListInput : BusinessEntity { }
    public class MobileGetExhibitorDataInput : BusinessEntity { }
    public class MobileGetExhibitorDetailInput : BusinessEntity { }
    public class MobileGetExhibitorListingInput : BusinessEntity { }
    public class MobileGetMeetingAgendaInput : BusinessEntity { }
    public class MobileGetMeetingListingInput : BusinessEntity { }
    public class MobileGetMeetingSessionListInput : BusinessEntity { }
    public class MobileGetNotificationMessagesInput : BusinessEntity { }
    public class MobileGetParticipationInfoInput : BusinessEntity { }
    public class MobileGetProductDetailInput : BusinessEntity { }
    public class MobileGetProductListInput : BusinessEntity { }
    public class MobileGetProductListWithSearchInput : BusinessEntity { }
    public class MobileGetProfileInput : BusinessEntity { }
    public class MobileGetPurchaseHistoryInput : BusinessEntity { }
    public class MobileGetRelationshipsInput : BusinessEntity { }
    public class MobileGetSessionDetailInput : BusinessEntity { }
    public class MobileGetSessionListInput : BusinessEntity { }
    public class MobileGetShoppingCartSummaryInput : BusinessEntity { }
    public class MobileGetStaffListInput : BusinessEntity { }
    public class MobileIsUserRegisteredInput : BusinessEntity { }
    public class MobileSearchMeetingRegistrantsInput : BusinessEntity { }
    public class MobileValidateUserCredentialsInput : BusinessEntity { }
    public class MtgRegCustomerProductListInput : BusinessEntity { }
    public class MtgRegCustomerSessionProductListInput : BusinessEntity { }
    public class NavigationBarInput : BusinessEntity { }
    public class NewCustomerCreditCardInput : BusinessEntity { }
    public class OrderAndLineNumbers : BusinessEntity { }
    public class OrderLine : BusinessEntity { }
    public class OrderNumberParam : BusinessEntity { }
    public class PayOrderInput : BusinessEntity { }
    public class ProductListingDetailInput : BusinessEntity { }
    public class ProductListingInput : BusinessEntity { }
    public class ProductRelationsInput : BusinessEntity { }
    public class ProductStarRatingAddNewInput : BusinessEntity { }
    public class ProductStarRatingReportAbuseInput : BusinessEntity { }
    public class RenewalInput : BusinessEntity { }
    public class ReverseReceiptInput : BusinessEntity { }
    public class SaveAddressInput : BusinessEntity { }
    public class SaveCusSegmentControlInput : BusinessEntity { }
    public class SaveCustomerInput : BusinessEntity { }
    public class SaveCustomerSubAuditInfoInput : BusinessEntity { }
    public class SaveShoppingCartOrderInput : BusinessEntity { }
    public class SendEmailInput : BusinessEntity { }
    public class SetOrderDetailLineRenewCCStatusInput : BusinessEntity { }
    public class StoredProcedureRequest : BusinessEntity { }
    public class SubgroupRosterInput : BusinessEntity { }
    public class TransferCartInput : BusinessEntity { }
    public class TransferReceiptInput : BusinessEntity { }
    public class TributeCardInput : BusinessEntity { }
    public class UpdateBoothInfoInput : BusinessEntity { }
    public class UpdateCustomerCreditCardInput : BusinessEntity { }
    public class UpdateNameDemographicInput : BusinessEntity { }
    public class UpdateOrderInput : BusinessEntity { }
    public class UpdateRenewalOrderInput : BusinessEntity { }
    public class UpdateSSOEmailInput : BusinessEntity { }
    public class UpdateSSOPasswordInput : BusinessEntity { }
    public class UpdateSSOUsernameInput : BusinessEntity { }
    public class UpdateShoppingCartOrderInput : BusinessEntity { }
    public class UploadCusImageInput : BusinessEntity { }
    public class UserIdInput : BusinessEntity { }
    public class WebCusSegControlsInput : BusinessEntity { }

}
