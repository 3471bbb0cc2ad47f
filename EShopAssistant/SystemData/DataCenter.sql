-- DataCenter.mdb 的表结构与初始数据（Access 库在本机由 SQLite 代替，库文件不存在时执行本文件）
-- 省份、城市（Pid 为 '0' 的是省份）
create table M_Zone (
  Id integer primary key,
  Pid text,
  Prov text,
  City text
);
-- 淘宝类目树（Pid 为 '0' 的是根类目）
create table M_TaobaoCategory (
  Id integer primary key,
  Pid text,
  Name text
);
-- 从淘宝下载的类目属性数据
create table TbCategoryProperty (
  AliasName text,
  CategoryId text,
  MultiSelected text,
  ObjOrder integer,
  PropertyId text,
  Required text,
  Status text
);
create table TbPropertyContent (
  Id text,
  Name text,
  Status text
);
create table TbCategoryPropertyValue (
  CategoryId text,
  ObjOrder integer,
  PropertyId text,
  ValueId text,
  Status text
);
create table TbPropertyValue (
  ObjOrder integer,
  PropertyId text,
  ValueId text,
  Status text
);
create table TbPropertyValueRelation (
  AffectProperties text,
  CategoryId text,
  Description text,
  Status text,
  Properties text,
  SpuId text,
  Title text
);
create table TbPropertyRelation (
  ChildrenPropertyId text,
  PropertyId text,
  Status text,
  ValueId text
);
create table TbValueContent (
  Id text,
  ObjValue text
);

insert into M_Zone (Id, Pid, Prov, City) values (1, '0', '北京市', '');
insert into M_Zone (Id, Pid, Prov, City) values (101, '1', '北京市', '东城区');
insert into M_Zone (Id, Pid, Prov, City) values (102, '1', '北京市', '西城区');
insert into M_Zone (Id, Pid, Prov, City) values (103, '1', '北京市', '朝阳区');
insert into M_Zone (Id, Pid, Prov, City) values (104, '1', '北京市', '海淀区');
insert into M_Zone (Id, Pid, Prov, City) values (2, '0', '上海市', '');
insert into M_Zone (Id, Pid, Prov, City) values (201, '2', '上海市', '黄浦区');
insert into M_Zone (Id, Pid, Prov, City) values (202, '2', '上海市', '徐汇区');
insert into M_Zone (Id, Pid, Prov, City) values (203, '2', '上海市', '浦东新区');
insert into M_Zone (Id, Pid, Prov, City) values (3, '0', '广东省', '');
insert into M_Zone (Id, Pid, Prov, City) values (301, '3', '广东省', '广州市');
insert into M_Zone (Id, Pid, Prov, City) values (302, '3', '广东省', '深圳市');
insert into M_Zone (Id, Pid, Prov, City) values (303, '3', '广东省', '珠海市');
insert into M_Zone (Id, Pid, Prov, City) values (304, '3', '广东省', '东莞市');
insert into M_Zone (Id, Pid, Prov, City) values (4, '0', '浙江省', '');
insert into M_Zone (Id, Pid, Prov, City) values (401, '4', '浙江省', '杭州市');
insert into M_Zone (Id, Pid, Prov, City) values (402, '4', '浙江省', '宁波市');
insert into M_Zone (Id, Pid, Prov, City) values (403, '4', '浙江省', '温州市');
insert into M_Zone (Id, Pid, Prov, City) values (5, '0', '江苏省', '');
insert into M_Zone (Id, Pid, Prov, City) values (501, '5', '江苏省', '南京市');
insert into M_Zone (Id, Pid, Prov, City) values (502, '5', '江苏省', '苏州市');
insert into M_Zone (Id, Pid, Prov, City) values (503, '5', '江苏省', '无锡市');
insert into M_Zone (Id, Pid, Prov, City) values (6, '0', '四川省', '');
insert into M_Zone (Id, Pid, Prov, City) values (601, '6', '四川省', '成都市');
insert into M_Zone (Id, Pid, Prov, City) values (602, '6', '四川省', '绵阳市');
insert into M_TaobaoCategory (Id, Pid, Name) values (1001, '0', '服装');
-- 类目ID与淘宝(替身站点)的类目一致:连衣裙 50010850、T恤 50005701、手机 1512 有类目属性
insert into M_TaobaoCategory (Id, Pid, Name) values (50010850, '1001', '连衣裙');
insert into M_TaobaoCategory (Id, Pid, Name) values (50005701, '1001', 'T恤');
insert into M_TaobaoCategory (Id, Pid, Name) values (1102, '1001', '衬衫');
insert into M_TaobaoCategory (Id, Pid, Name) values (1103, '1001', '裤子');
insert into M_TaobaoCategory (Id, Pid, Name) values (1002, '0', '数码');
insert into M_TaobaoCategory (Id, Pid, Name) values (1512, '1002', '手机');
insert into M_TaobaoCategory (Id, Pid, Name) values (1202, '1002', '相机');
insert into M_TaobaoCategory (Id, Pid, Name) values (1003, '0', '家居');
insert into M_TaobaoCategory (Id, Pid, Name) values (1301, '1003', '床上用品');
insert into M_TaobaoCategory (Id, Pid, Name) values (1302, '1003', '厨房用品');
