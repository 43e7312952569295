using System.Data;
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.XtraReports.UI;

namespace AccountingProject.View
{
    /// <summary>
    /// The voucher printed for a sale; its DataSource is the sale's product lines, which the caller hands in.
    /// </summary>
    public class XRSalesVoucher : XtraReport
    {
        public XRSalesVoucher(C1Sales sale)
        {
            Sale = sale;
        }

        public C1Sales Sale { get; private set; }
    }

    /// <summary>
    /// The invoice printed for a sale; its DataSource is the sale's product lines, which the caller hands in.
    /// </summary>
    public class XRSalesPrint : XtraReport
    {
        public XRSalesPrint(C1Sales sale)
        {
            Sale = sale;
        }

        public C1Sales Sale { get; private set; }
    }

    /// <summary>
    /// The detail of one cash entry, read by its ID.
    /// </summary>
    public class XRCashDetailPrint : XtraReport
    {
        public XRCashDetailPrint(int cashId)
        {
            var entry = C1Cashiering_Provider.GetC1CashieringByID(cashId);
            var table = new DataTable("C1Cashiering");
            foreach (var property in typeof(C1Cashiering).GetProperties())
                table.Columns.Add(property.Name, typeof(object));
            if (entry != null)
                table.Rows.Add(System.Array.ConvertAll(typeof(C1Cashiering).GetProperties(), p => p.GetValue(entry, null)));
            var set = new DataSet();
            set.Tables.Add(table);
            DataSource = set;
        }
    }
}
