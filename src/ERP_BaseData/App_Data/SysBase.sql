create table bscDataThisCompanyInfo (sLogo nvarchar(200));
insert into bscDataThisCompanyInfo (sLogo) values ('');
