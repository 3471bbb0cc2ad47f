/*
 * Defines two records that map database columns through DataField attributes: a base class holding
 * four string create and update stamps, and a product record for M_ProductList that adds 42 mapped
 * properties of its own. Every property is a plain get/set over a private field, with no checks.
 * Neither constructor fills anything, so string properties start as null until a caller sets them
 * or calls Init or InitData. Those two methods run the same reflection pass. For an
 * O_LocalProductInfo object it sets 40 string properties to "": the 36 declared on that class plus
 * the 4 inherited stamps.
 */
using System;
using System.Data;
using RenveRix.DB.Entity;

namespace EShopAssistantAction.Object
{
    /// <summary>
    /// Base for records that carry create and update stamps; the stamps are kept as strings, not
    /// dates.
    /// </summary>
    public class O_UpdateBaseClass
    {
        /// <summary>
        /// These four backing fields are written only through their properties or by the reflection
        /// pass in Init, never directly.
        /// </summary>
        private string m_CreateDate;
        private string m_CreatePerson;
        private string m_UpdateDate;
        private string m_UpdatePerson;

        /// <summary>
        /// Init is not called here, so a caller that wants "" instead of null must call Init or
        /// InitData after construction.
        /// </summary>
        public O_UpdateBaseClass()
        {

        }

        /// <summary>
        /// Writes "" through reflection to every writable public string property of the runtime
        /// type, including those of subclasses.
        /// </summary>
        protected void Init()
        {
            // GetType is used instead of typeof(O_UpdateBaseClass), so on an O_LocalProductInfo
            // the array also holds that class's 46 public properties, not just the 4 stamps.
            System.Reflection.PropertyInfo[] p = this.GetType().GetProperties();
            for (int i = 0; i < p.Length; i++)
            {
                // The exact type comparison skips the int and double properties, so StockQuantity,
                // LimitStockQuantity and the four prices keep whatever value they already had.
                if (p[i].CanWrite && p[i].PropertyType == typeof(string))
                {
                    // The null third argument is the index list, which is right for these
                    // non-indexed properties. The value goes through each property's setter rather
                    // than into the field.
                    p[i].SetValue(this, "", null);
                }
            }
        }

        /// <summary>
        /// The second DataField argument is false on all four stamps; in this file only ProductID
        /// is marked true.
        /// </summary>
        [DataField("CreateDate", false)]
        public string CreateDate
        {
            get { return m_CreateDate; }
            set { m_CreateDate = value; }
        }

        [DataField("CreatePerson", false)]
        public string CreatePerson
        {
            get { return m_CreatePerson; }
            set { m_CreatePerson = value; }
        }

        /// <summary>
        /// No format is enforced; whatever string the caller puts here is the value mapped to the
        /// UpdateDate column.
        /// </summary>
        [DataField("UpdateDate", false)]
        public string UpdateDate
        {
            get { return m_UpdateDate; }
            set { m_UpdateDate = value; }
        }

        [DataField("UpdatePerson", false)]
        public string UpdatePerson
        {
            get { return m_UpdatePerson; }
            set { m_UpdatePerson = value; }
        }
    }

    /// <summary>
    /// Maps one row of M_ProductList, keyed by ProductID; the create and update stamp columns come
    /// from O_UpdateBaseClass.
    /// </summary>
    [DataTable("M_ProductList")]
    public class O_LocalProductInfo : O_UpdateBaseClass
    {
        /// <summary>
        /// The key field stays null until the ProductID setter, Init or InitData writes it.
        /// </summary>
        private string m_ProductID;
        private string m_ProductName;
        private string m_CategoryCode;
        private string m_ProductType;
        /// <summary>
        /// Both int fields default to 0, and the reflection passes never touch them, so 0 is what
        /// an unset quantity maps to.
        /// </summary>
        private int m_StockQuantity;
        private int m_LimitStockQuantity;
        /// <summary>
        /// The four double fields default to 0.0 and are likewise skipped by Init and InitData.
        /// </summary>
        private double m_MarketPrice;
        private double m_PurchasePrice;
        private double m_SellPrice;
        private double m_VipPrice;
        private string m_Remark;
        private string m_ProductImage;
        private string m_Attribute1;
        private string m_Attribute2;
        private string m_Attribute3;
        private string m_Attribute4;
        private string m_Attribute5;
        private string m_Attribute6;
        private string m_Attribute7;
        private string m_Attribute8;
        private string m_Attribute9;
        private string m_Attribute10;
        private string m_Attribute11;
        private string m_Attribute12;
        private string m_Attribute13;
        private string m_Attribute14;
        private string m_Attribute15;
        private string m_Attribute16;
        private string m_Attribute17;
        private string m_Attribute18;
        private string m_Attribute19;
        private string m_Attribute20;
        /// <summary>
        /// The ten BigAttribute fields are strings like the Attribute fields, so the reflection
        /// pass sets them to "" as well.
        /// </summary>
        private string m_BigAttribute1;
        private string m_BigAttribute2;
        private string m_BigAttribute3;
        private string m_BigAttribute4;
        private string m_BigAttribute5;
        private string m_BigAttribute6;
        private string m_BigAttribute7;
        private string m_BigAttribute8;
        private string m_BigAttribute9;
        private string m_BigAttribute10;

        /// <summary>
        /// Nothing is initialised here: strings stay null, quantities 0 and prices 0.0 until the
        /// caller sets them.
        /// </summary>
        public O_LocalProductInfo()
        {

        }

        /// <summary>
        /// The same reflection pass as Init in the base class: only string properties get "".
        /// </summary>
        protected void InitData()
        {
            // This gives the same result as calling Init on this object, because both passes
            // enumerate the runtime type's properties; either one alone is enough.
            System.Reflection.PropertyInfo[] p = this.GetType().GetProperties();
            for (int i = 0; i < p.Length; i++)
            {
                // Properties with no setter are skipped, and so are the int and double ones, which
                // keep their value.
                if (p[i].CanWrite && p[i].PropertyType == typeof(string))
                {
                    // This includes ProductID, so after InitData the key property is "" rather
                    // than null.
                    p[i].SetValue(this, "", null);
                }
            }
        }

        /// <summary>
        /// ProductID is the one property whose DataField second argument is true, which matches the
        /// class being keyed by ProductID.
        /// </summary>
        [DataField("ProductID", true)]
        public string ProductID
        {
            get { return m_ProductID; }
            set { m_ProductID = value; }
        }

        [DataField("ProductName", false)]
        public string ProductName
        {
            get { return m_ProductName; }
            set { m_ProductName = value; }
        }

        [DataField("CategoryCode", false)]
        public string CategoryCode
        {
            get { return m_CategoryCode; }
            set { m_CategoryCode = value; }
        }

        [DataField("ProductType", false)]
        public string ProductType
        {
            get { return m_ProductType; }
            set { m_ProductType = value; }
        }

        /// <summary>
        /// Stock counts are int, so a value past Int32.MaxValue cannot be held here.
        /// </summary>
        [DataField("StockQuantity", false)]
        public int StockQuantity
        {
            // The setter accepts any int, including negative values; no range is checked here.
            get { return m_StockQuantity; }
            set { m_StockQuantity = value; }
        }

        [DataField("LimitStockQuantity", false)]
        public int LimitStockQuantity
        {
            // Nothing here ties LimitStockQuantity to StockQuantity; for example, a limit of 10
            // with a stock of 3 is stored as given.
            get { return m_LimitStockQuantity; }
            set { m_LimitStockQuantity = value; }
        }

        /// <summary>
        /// All four prices are double, so they carry binary rounding; for example 0.1 + 0.2 gives
        /// 0.30000000000000004, not 0.3.
        /// </summary>
        [DataField("MarketPrice", false)]
        public double MarketPrice
        {
            // A price set here stays a double until mapping, so a value like 19.99 may not be held
            // exactly.
            get { return m_MarketPrice; }
            set { m_MarketPrice = value; }
        }

        [DataField("PurchasePrice", false)]
        public double PurchasePrice
        {
            get { return m_PurchasePrice; }
            set { m_PurchasePrice = value; }
        }

        [DataField("SellPrice", false)]
        public double SellPrice
        {
            // SellPrice is not compared with PurchasePrice or MarketPrice; any double, even a
            // negative one, is stored.
            get { return m_SellPrice; }
            set { m_SellPrice = value; }
        }

        [DataField("VipPrice", false)]
        public double VipPrice
        {
            get { return m_VipPrice; }
            set { m_VipPrice = value; }
        }

        [DataField("Remark", false)]
        public string Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; }
        }

        [DataField("ProductImage", false)]
        public string ProductImage
        {
            // ProductImage is a free string; nothing here checks that it names an existing file.
            get { return m_ProductImage; }
            set { m_ProductImage = value; }
        }

        /// <summary>
        /// Attribute1 to Attribute20 and BigAttribute1 to BigAttribute10 map one-to-one to columns
        /// of the same name; adding one needs a matching column.
        /// </summary>
        [DataField("Attribute1", false)]
        public string Attribute1
        {
            // Like every attribute property, this only stores the string; its meaning is left to
            // whoever reads the mapped column.
            get { return m_Attribute1; }
            set { m_Attribute1 = value; }
        }

        [DataField("Attribute2", false)]
        public string Attribute2
        {
            get { return m_Attribute2; }
            set { m_Attribute2 = value; }
        }

        [DataField("Attribute3", false)]
        public string Attribute3
        {
            get { return m_Attribute3; }
            set { m_Attribute3 = value; }
        }

        [DataField("Attribute4", false)]
        public string Attribute4
        {
            get { return m_Attribute4; }
            set { m_Attribute4 = value; }
        }

        [DataField("Attribute5", false)]
        public string Attribute5
        {
            get { return m_Attribute5; }
            set { m_Attribute5 = value; }
        }

        [DataField("Attribute6", false)]
        public string Attribute6
        {
            get { return m_Attribute6; }
            set { m_Attribute6 = value; }
        }

        [DataField("Attribute7", false)]
        public string Attribute7
        {
            get { return m_Attribute7; }
            set { m_Attribute7 = value; }
        }

        [DataField("Attribute8", false)]
        public string Attribute8
        {
            get { return m_Attribute8; }
            set { m_Attribute8 = value; }
        }

        [DataField("Attribute9", false)]
        public string Attribute9
        {
            get { return m_Attribute9; }
            set { m_Attribute9 = value; }
        }

        [DataField("Attribute10", false)]
        public string Attribute10
        {
            get { return m_Attribute10; }
            set { m_Attribute10 = value; }
        }

        [DataField("Attribute11", false)]
        public string Attribute11
        {
            get { return m_Attribute11; }
            set { m_Attribute11 = value; }
        }

        [DataField("Attribute12", false)]
        public string Attribute12
        {
            get { return m_Attribute12; }
            set { m_Attribute12 = value; }
        }

        [DataField("Attribute13", false)]
        public string Attribute13
        {
            get { return m_Attribute13; }
            set { m_Attribute13 = value; }
        }

        [DataField("Attribute14", false)]
        public string Attribute14
        {
            get { return m_Attribute14; }
            set { m_Attribute14 = value; }
        }

        [DataField("Attribute15", false)]
        public string Attribute15
        {
            get { return m_Attribute15; }
            set { m_Attribute15 = value; }
        }

        [DataField("Attribute16", false)]
        public string Attribute16
        {
            get { return m_Attribute16; }
            set { m_Attribute16 = value; }
        }

        [DataField("Attribute17", false)]
        public string Attribute17
        {
            get { return m_Attribute17; }
            set { m_Attribute17 = value; }
        }

        [DataField("Attribute18", false)]
        public string Attribute18
        {
            get { return m_Attribute18; }
            set { m_Attribute18 = value; }
        }

        [DataField("Attribute19", false)]
        public string Attribute19
        {
            get { return m_Attribute19; }
            set { m_Attribute19 = value; }
        }

        [DataField("Attribute20", false)]
        public string Attribute20
        {
            // Attribute20 is the last plain attribute. A 21st would need both a new property with
            // its own DataField and a new column.
            get { return m_Attribute20; }
            set { m_Attribute20 = value; }
        }

        /// <summary>
        /// BigAttribute columns are kept apart from the plain Attribute columns and have their own
        /// numbering, 1 to 10.
        /// </summary>
        [DataField("BigAttribute1", false)]
        public string BigAttribute1
        {
            // The BigAttribute properties map to their own columns and share no storage with
            // Attribute1 to Attribute10, even where the numbers match.
            get { return m_BigAttribute1; }
            set { m_BigAttribute1 = value; }
        }

        [DataField("BigAttribute2", false)]
        public string BigAttribute2
        {
            get { return m_BigAttribute2; }
            set { m_BigAttribute2 = value; }
        }

        [DataField("BigAttribute3", false)]
        public string BigAttribute3
        {
            get { return m_BigAttribute3; }
            set { m_BigAttribute3 = value; }
        }

        [DataField("BigAttribute4", false)]
        public string BigAttribute4
        {
            get { return m_BigAttribute4; }
            set { m_BigAttribute4 = value; }
        }

        [DataField("BigAttribute5", false)]
        public string BigAttribute5
        {
            get { return m_BigAttribute5; }
            set { m_BigAttribute5 = value; }
        }

        [DataField("BigAttribute6", false)]
        public string BigAttribute6
        {
            get { return m_BigAttribute6; }
            set { m_BigAttribute6 = value; }
        }

        [DataField("BigAttribute7", false)]
        public string BigAttribute7
        {
            get { return m_BigAttribute7; }
            set { m_BigAttribute7 = value; }
        }

        [DataField("BigAttribute8", false)]
        public string BigAttribute8
        {
            get { return m_BigAttribute8; }
            set { m_BigAttribute8 = value; }
        }

        [DataField("BigAttribute9", false)]
        public string BigAttribute9
        {
            get { return m_BigAttribute9; }
            set { m_BigAttribute9 = value; }
        }

        [DataField("BigAttribute10", false)]
        public string BigAttribute10
        {
            get { return m_BigAttribute10; }
            // BigAttribute10 is the last mapped property; a property added without a DataField
            // attribute is still set to "" by Init and InitData if it is a writable string.
            set { m_BigAttribute10 = value; }
        }
    }
}
