/*
 * Holds one printed item's data, all as strings with no validation or conversion. Name, price,
 * unit price, total price, weight, barcode, date and trace QR code are auto-properties. Every
 * other value sits in a private field reached only through a Get/Set method pair. The class has no
 * access modifier, so it is internal to its assembly.
 */
namespace ReceiptData
{
    class PrintItem
    {
        /// <summary>
        /// Backing fields for the Get/Set pairs. Each one is null until its setter is called.
        /// </summary>
        private string itemCode;
        private string category;
        private string supplier;
        private string origin;
        private string unit;
        private string brand;
        private string color;
        private string size;
        private string grade;
        private string model;
        private string serial;
        private string batch;
        private string discount;
        private string tax;
        private string remark;
        private string shop;
        private string store;
        private string location;
        private string reference;
        private string note;
        private string footer;

        /// <summary>
        /// Prices stay text exactly as given, such as "12.50". Nothing parses them or checks them
        /// against TotalPrice.
        /// </summary>
        public string Price { get; set; }
        /// <summary>
        /// These method pairs are not properties, so code that reflects over properties or binds to
        /// them by name never sees itemCode and the other field-backed values.
        /// </summary>
        public string GetItemCode() { return itemCode; }
        public void SetItemCode(string value) { itemCode = value; }
        public string TotalPrice { get; set; }
        public string GetCategory() { return category; }
        public void SetCategory(string value) { category = value; }
        public string Barcode { get; set; }
        public string Weight { get; set; }
        public string Name { get; set; }
        public string GetSupplier() { return supplier; }
        public void SetSupplier(string value) { supplier = value; }
        public string Date { get; set; }
        public string GetOrigin() { return origin; }
        public void SetOrigin(string value) { origin = value; }
        public string GetUnit() { return unit; }
        public void SetUnit(string value) { unit = value; }
        public string GetBrand() { return brand; }
        public void SetBrand(string value) { brand = value; }
        public string GetColor() { return color; }
        public void SetColor(string value) { color = value; }
        public string GetSize() { return size; }
        public void SetSize(string value) { size = value; }
        public string GetGrade() { return grade; }
        public void SetGrade(string value) { grade = value; }
        public string GetModel() { return model; }
        public void SetModel(string value) { model = value; }
        public string GetSerial() { return serial; }
        public void SetSerial(string value) { serial = value; }
        /// <summary>
        /// Holds whatever string the caller supplies. Nothing here builds or checks the QR content.
        /// </summary>
        public string TraceQrcode { get; set; }
        public string GetBatch() { return batch; }
        public void SetBatch(string value) { batch = value; }
        public string GetDiscount() { return discount; }
        public void SetDiscount(string value) { discount = value; }
        public string UnitPrice { get; set; }
        public string GetTax() { return tax; }
        public void SetTax(string value) { tax = value; }
        public string GetRemark() { return remark; }
        public void SetRemark(string value) { remark = value; }
        public string GetShop() { return shop; }
        public void SetShop(string value) { shop = value; }
        public string GetStore() { return store; }
        public void SetStore(string value) { store = value; }
        public string GetLocation() { return location; }
        public void SetLocation(string value) { location = value; }
        public string GetReference() { return reference; }
        public void SetReference(string value) { reference = value; }
        public string GetNote() { return note; }
        public void SetNote(string value) { note = value; }
        public string GetFooter() { return footer; }
        /// <summary>
        /// Like every other setter, this accepts null or empty text unchanged.
        /// </summary>
        public void SetFooter(string value) { footer = value; }
    }
}
