// Stand-in for the vendor's MSEC data model: the context class and the entity and input types that the services
// name. Each type keeps whatever fields a client sends (BusinessEntity); members are declared only where the services read them.
using Personify.DataServices.Common.Interfaces;

namespace Personify.DataServices.EF.Model.MSEC.DataModel
{
    public class PersonifyEntitiesMSEC
    {
    }

    public class AffiliateRosterInput : BusinessEntity { }
    public class DeleteWebShoppingCartItemsInput : BusinessEntity { }
    public class EcPlaceOrderInput : BusinessEntity { }
    public class GeneralStringOutput : BusinessEntity { }
    public class GetAwardsProgramListingInput : BusinessEntity { }
    public class GetAwardsProgramNavigationBarInput : BusinessEntity { }
    public class GetProductRelatedFilesInput : BusinessEntity { }
    public class GetProductRelatedLinksInput : BusinessEntity { }
    public class GetProductsByIDInput : BusinessEntity { }
    public class GetProfileSuggestedInput : BusinessEntity { }
    public class GetReceiptOrdersSummaryInput : BusinessEntity { }
    public class GetReportURLInput : BusinessEntity { }
    public class GetSSOCustomerByTokenInput : BusinessEntity { }
    public class GetShoppingCartOrderInput : BusinessEntity { }
    public class OrderAndLineNumbers : BusinessEntity { }
    public class ProductListingDetailInput : BusinessEntity { }
    public class ProductRelationsInput : BusinessEntity { }
    public class StoredProcedureRequest : BusinessEntity { }
    public class SubgroupRosterInput : BusinessEntity { }

}
