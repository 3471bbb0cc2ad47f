-- ProductStock.mdb 的表结构与初始数据（Access 库在本机由 SQLite 代替，库文件不存在时执行本文件）
-- 本地商品
create table M_ProductList (
  ProductID text primary key,
  ProductName text,
  CategoryCode text,
  ProductType text,
  StockQuantity integer,
  LimitStockQuantity integer,
  MarketPrice double,
  PurchasePrice double,
  SellPrice double,
  VipPrice double,
  Remark text,
  ProductImage text,
  Attribute1 text,
  Attribute2 text,
  Attribute3 text,
  Attribute4 text,
  Attribute5 text,
  Attribute6 text,
  Attribute7 text,
  Attribute8 text,
  Attribute9 text,
  Attribute10 text,
  Attribute11 text,
  Attribute12 text,
  Attribute13 text,
  Attribute14 text,
  Attribute15 text,
  Attribute16 text,
  Attribute17 text,
  Attribute18 text,
  Attribute19 text,
  Attribute20 text,
  BigAttribute1 text,
  BigAttribute2 text,
  BigAttribute3 text,
  BigAttribute4 text,
  BigAttribute5 text,
  BigAttribute6 text,
  BigAttribute7 text,
  BigAttribute8 text,
  BigAttribute9 text,
  BigAttribute10 text,
  CreateDate text,
  CreatePerson text,
  UpdateDate text,
  UpdatePerson text
);
-- 本地商品类目
create table M_CategoryList (
  CategoryCode text primary key,
  CategoryName text,
  ParentCategoryCode text,
  Pos integer default 500
);
-- 分组与分组明细（商品类型 ProductType、商品参数 AttributeList 等）
create table M_GroupInfo (
  GroupCode text primary key,
  Text text,
  SystemUse text,
  Remark text
);
create table M_GroupDetailListInfo (
  GroupDetailListCode text,
  GroupCode text,
  Text1 text,
  Text2 text,
  Text3 text,
  SystemUse text,
  Pos integer default 500,
  Remark text,
  primary key (GroupCode, GroupDetailListCode)
);
-- 各商品类型的参数名称
create table M_AttributeList (
  TypeCode text,
  AttributeCode text,
  CustomText text
);
-- 库存商品（待上架）与上架模板
create table M_StockProductList (
  TradeType text,
  WebsiteCategory text,
  WebsiteCategoryText text,
  ProductAttribute text,
  ProductAttributeText text,
  Title text,
  ImageFileName text,
  ProductType text,
  Quantity text,
  SellPrice text,
  DiscountType text,
  Province text,
  City text,
  Warranty text,
  Invoice text,
  FreightPay text,
  PostFreight text,
  ExpressFreight text,
  EMSFreight text,
  Remark text,
  ValidPeriod text,
  UpShelfType text,
  AutoUpShelf text,
  Recommend text,
  Story text,
  ProductID text,
  UpshelfFailure text,
  UpdateDate text,
  ShopCategoryID text,
  ShopID text,
  UpShelfDate text
);
create table M_UpshelfTemplate (
  TradeType text,
  WebsiteCategory text,
  WebsiteCategoryText text,
  ProductAttribute text,
  ProductAttributeText text,
  Title text,
  ImageFileName text,
  ProductType text,
  Quantity text,
  SellPrice text,
  DiscountType text,
  Province text,
  City text,
  Warranty text,
  Invoice text,
  FreightPay text,
  PostFreight text,
  ExpressFreight text,
  EMSFreight text,
  Remark text,
  ValidPeriod text,
  UpShelfType text,
  AutoUpShelf text,
  Recommend text,
  Story text,
  ProductID text,
  UpshelfFailure text,
  UpdateDate text,
  ShopCategoryID text,
  ShopID text,
  UpShelfDate text
);
-- 下载的卖出订单
create table T_TaobaoOrderList (
  OrderNO text,
  ProductName text,
  Quantity text,
  SellPrice text,
  Fee text,
  BuyerName text,
  WangWang text,
  Telphone text,
  Mobile text,
  Address text,
  Email text,
  CarryMethod text,
  Remark text,
  TradeDate text,
  SellerWangWang text,
  Param1 text,
  Param2 text,
  Param3 text,
  Param4 text,
  Param5 text,
  ProductUrl text,
  ProductID text,
  OrderState text,
  PostCode text
);

insert into M_GroupInfo (GroupCode, Text, SystemUse, Remark) values ('ProductType', '商品类型', '1', '');
insert into M_GroupInfo (GroupCode, Text, SystemUse, Remark) values ('AttributeList', '商品参数', '1', '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('001', 'ProductType', '通用商品', '', '', '1', 1, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('002', 'ProductType', '服装鞋帽', '', '', '1', 2, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('003', 'ProductType', '数码电器', '', '', '1', 3, '');
-- 前 20 行是参数表格的各行，后 5 行是商品编辑画面 5 个参数页的标题
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute1', 'AttributeList', '品牌', '', '', '1', 1, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute2', 'AttributeList', '型号', '', '', '1', 2, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute3', 'AttributeList', '颜色', '', '', '1', 3, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute4', 'AttributeList', '尺寸', '', '', '1', 4, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute5', 'AttributeList', '材质', '', '', '1', 5, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute6', 'AttributeList', '产地', '', '', '1', 6, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute7', 'AttributeList', '重量', '', '', '1', 7, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute8', 'AttributeList', '规格', '', '', '1', 8, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute9', 'AttributeList', '款式', '', '', '1', 9, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute10', 'AttributeList', '风格', '', '', '1', 10, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute11', 'AttributeList', '适用人群', '', '', '1', 11, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute12', 'AttributeList', '适用季节', '', '', '1', 12, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute13', 'AttributeList', '包装', '', '', '1', 13, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute14', 'AttributeList', '保质期', '', '', '1', 14, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute15', 'AttributeList', '等级', '', '', '1', 15, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute16', 'AttributeList', '货号', '', '', '1', 16, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute17', 'AttributeList', '条码', '', '', '1', 17, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute18', 'AttributeList', '单位', '', '', '1', 18, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute19', 'AttributeList', '配件', '', '', '1', 19, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('Attribute20', 'AttributeList', '保修', '', '', '1', 20, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('BigAttribute1', 'AttributeList', '商品描述', '', '', '1', 21, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('BigAttribute2', 'AttributeList', '售后服务', '', '', '1', 22, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('BigAttribute3', 'AttributeList', '使用说明', '', '', '1', 23, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('BigAttribute4', 'AttributeList', '注意事项', '', '', '1', 24, '');
insert into M_GroupDetailListInfo (GroupDetailListCode, GroupCode, Text1, Text2, Text3, SystemUse, Pos, Remark) values ('BigAttribute5', 'AttributeList', '详细介绍', '', '', '1', 25, '');
-- 本地商品类目:编号为 5 位数字(CategoryList.GetCategoryCode 按此续号),顶级类目的上级为 '0'
insert into M_CategoryList (CategoryCode, CategoryName, ParentCategoryCode, Pos) values ('00001', '服装', '0', 1);
insert into M_CategoryList (CategoryCode, CategoryName, ParentCategoryCode, Pos) values ('00002', '女装', '00001', 2);
insert into M_CategoryList (CategoryCode, CategoryName, ParentCategoryCode, Pos) values ('00003', '男装', '00001', 3);
insert into M_CategoryList (CategoryCode, CategoryName, ParentCategoryCode, Pos) values ('00004', '数码', '0', 4);
insert into M_CategoryList (CategoryCode, CategoryName, ParentCategoryCode, Pos) values ('00005', '手机', '00004', 5);
-- 各商品类型的参数名称先取缺省名称
insert into M_AttributeList (TypeCode, AttributeCode, CustomText)
  select T.GroupDetailListCode, A.GroupDetailListCode, A.Text1 from M_GroupDetailListInfo T, M_GroupDetailListInfo A
  where T.GroupCode = 'ProductType' and A.GroupCode = 'AttributeList';
