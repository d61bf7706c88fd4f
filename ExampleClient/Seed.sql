-- Example data for the README: a few goods of one group, a shop (object 1), a partner, a user, stock,
-- a sale with its last sale price and a due that is partly paid.
INSERT INTO [GoodsGroups] ([Code], [Name]) VALUES (N'1', N'Tools');
INSERT INTO [Goods] ([Code], [Name], [GroupID], [PriceOut2], [IsNew]) VALUES (N'1', N'Hammer', 1, 12.5, 0);
INSERT INTO [Goods] ([Code], [Name], [GroupID], [PriceOut2], [IsNew]) VALUES (N'2', N'Saw', 1, 20, 0);
INSERT INTO [Goods] ([Code], [Name], [GroupID], [PriceOut2], [IsNew]) VALUES (N'3', N'Drill', 1, 80, 0);
INSERT INTO [Objects] ([Code], [Name], [PriceGroup]) VALUES (N'1', N'Shop', 2);
INSERT INTO [Partners] ([Code], [Company], [IsNew]) VALUES (N'1', N'Acme', 0);
INSERT INTO [Users] ([Code], [Name]) VALUES (N'1', N'Ivan');
INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price]) VALUES (1, 1, 10, 8);
INSERT INTO [VATGroups] ([Code], [Name], [VATValue]) VALUES (N'B', N'Standard', 20);
INSERT INTO [OperationTypes] ([ID], [Language], [Name]) VALUES (2, 0, N'Sale');
INSERT INTO [Operations] ([OperType], [Acct], [ObjectID], [PartnerID], [GoodID], [Qtty], [PriceOut], [Date]) VALUES (2, 5, 1, 1, 1, 2, 12.5, '2017-02-20 10:00:00');
INSERT INTO [LastSalePrices] ([PartnerID], [GoodID], [Price]) VALUES (1, 1, 12.5);
INSERT INTO [Payments] ([OperType], [Acct], [ObjectID], [PartnerID], [Qtty], [Mode], [Sign], [Date], [EndDate], [IsNew]) VALUES (2, 5, 1, 1, 25, -1, 1, '2017-02-20 10:00:00', '2017-03-20 00:00:00', 0);
INSERT INTO [Payments] ([OperType], [Acct], [ObjectID], [PartnerID], [Qtty], [Mode], [Sign], [Date], [Type], [IsNew]) VALUES (2, 5, 1, 1, 10, 1, 1, '2017-02-20 10:00:00', 1, 0)
