using System;
using System.Collections.Generic;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// One row of an invoice's line-item grid: a line item, or a group of them shown as one.
    /// </summary>
    public class LineItemDisplay
    {
        public enum LineItemType
        {
            /// <summary>A package, or a line of no product kind below.</summary>
            Normal,
            Room,
            Extra,
            Discount,
            GiftCertificate,
            PrepaidAccount
        }

        public LineItemType Type { get; private set; }
        public double ID { get; private set; }
        public double ContainerID { get; private set; }
        public Container.ContainerType ContainerType { get; private set; }
        public double? ProductID { get; private set; }
        public LineItem.LineItemStatus Status { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public DateTime Date { get; private set; }
        /// <summary>Before tax.</summary>
        public decimal Amount { get; private set; }
        /// <summary>After tax.</summary>
        public decimal? Total { get; private set; }

        public static List<LineItemDisplay> GetLineItemsForDisplay(Invoice invoice, bool collapse)
        {
            return GetLineItemsForDisplay(invoice, collapse, null);
        }

        /// <summary>
        /// The rows of the invoice, container by container. Deleted containers and lines, and markup
        /// lines, are left out. A package shows as one Normal row (ID and ContainerID are the
        /// container's), followed by its lines when not collapsed. The nights of a lodging container
        /// show one Room row per night, or, collapsed, one Room row per room adding up its nights.
        /// Every other line is a row of its own. Room rows are named from roomNames when it has the
        /// room.
        /// </summary>
        public static List<LineItemDisplay> GetLineItemsForDisplay(Invoice invoice, bool collapse, Dictionary<double, string> roomNames)
        {
            List<LineItemDisplay> rows = new List<LineItemDisplay>();
            foreach (Container container in invoice.Containers)
            {
                if (container.Status == LineItem.LineItemStatus.Deleted)
                    continue;
                List<LineItem> lines = new List<LineItem>();
                foreach (LineItem line in container.LineItems)
                    if (line.Status != LineItem.LineItemStatus.Deleted && line.Type != LineItem.LineItemType.Markup)
                        lines.Add(line);

                if (container.Type == Container.ContainerType.Package)
                {
                    LineItemDisplay package = Group(container, lines, LineItemType.Normal, container.Name);
                    package.ID = container.ID;
                    package.ProductID = container.PackageID;
                    package.Description = container.Description;
                    rows.Add(package);
                    if (collapse)
                        continue;
                }

                Dictionary<double, LineItemDisplay> roomGroups = new Dictionary<double, LineItemDisplay>();
                foreach (LineItem line in lines)
                {
                    LineItemDisplay row = FromLine(container, line, roomNames);
                    bool grouped = collapse && row.Type == LineItemType.Room && container.Type == Container.ContainerType.Lodging && line.ProductID.HasValue;
                    if (!grouped)
                    {
                        rows.Add(row);
                        continue;
                    }
                    LineItemDisplay group;
                    if (!roomGroups.TryGetValue(line.ProductID.Value, out group))
                    {
                        group = Group(container, new List<LineItem>(), LineItemType.Room, row.Name);
                        group.ID = line.ID;
                        group.ProductID = line.ProductID;
                        group.Description = line.Description;
                        roomGroups[line.ProductID.Value] = group;
                        rows.Add(group);
                    }
                    Add(group, line, container);
                }
            }
            return rows;
        }

        private static LineItemDisplay FromLine(Container container, LineItem line, Dictionary<double, string> roomNames)
        {
            LineItemDisplay row = new LineItemDisplay
            {
                Type = TypeOf(line.Type),
                ID = line.ID,
                ContainerID = container.ID,
                ContainerType = container.Type,
                ProductID = line.ProductID,
                Status = line.Status,
                Name = line.Name,
                Description = line.Description,
                Date = line.Date,
                Amount = line.Amount,
                Total = line.Total
            };
            string roomName;
            if (row.Type == LineItemType.Room && roomNames != null && line.ProductID.HasValue && roomNames.TryGetValue(line.ProductID.Value, out roomName))
                row.Name = roomName;
            return row;
        }

        /// <summary>A row standing for several lines: dated by the first, with the amounts of those
        /// not cancelled (of all of them when the container is cancelled).</summary>
        private static LineItemDisplay Group(Container container, List<LineItem> lines, LineItemType type, string name)
        {
            LineItemDisplay group = new LineItemDisplay
            {
                Type = type,
                ContainerID = container.ID,
                ContainerType = container.Type,
                Status = container.Status,
                Name = name,
                Date = DateTime.MaxValue,
                Total = 0M
            };
            foreach (LineItem line in lines)
                Add(group, line, container);
            if (group.Date == DateTime.MaxValue)
                group.Date = DateTime.MinValue;
            return group;
        }

        private static void Add(LineItemDisplay group, LineItem line, Container container)
        {
            if (line.Date < group.Date)
                group.Date = line.Date;
            if (line.Status == LineItem.LineItemStatus.Cancelled && container.Status != LineItem.LineItemStatus.Cancelled)
                return;
            group.Amount += line.Amount;
            group.Total += line.Total;
        }

        private static LineItemType TypeOf(LineItem.LineItemType type)
        {
            switch (type)
            {
                case LineItem.LineItemType.Room: return LineItemType.Room;
                case LineItem.LineItemType.Extra: return LineItemType.Extra;
                case LineItem.LineItemType.Discount: return LineItemType.Discount;
                case LineItem.LineItemType.GiftCertificate: return LineItemType.GiftCertificate;
                case LineItem.LineItemType.PrePaidAccount: return LineItemType.PrepaidAccount;
                default: return LineItemType.Normal;
            }
        }
    }
}
