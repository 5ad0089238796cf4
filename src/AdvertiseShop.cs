/*
 * Fills three shop items from the goods data table and grants rewards when a purchase completes.
 * Start matches table rows against the first three configured ids. For each match it writes the
 * row's amount and price and binds a click that asks Purchaser to buy the row's PayCode. While
 * enabled, the shop listens to Purchaser's purchase event and looks the product id back up by
 * PayCode. It then adds the row's Num to the player total chosen by its Type.
 */
using System;
using System.Collections.Generic;
using GameFramework.DataTable;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace MyGame
{
    public class AdvertiseShop : MonoBehaviour
    {
        [SerializeField]
        private Text m_Value1 = null;

        [SerializeField]
        private Text m_Price1 = null;

        [SerializeField]
        private GameObject m_Item1 = null;

        [SerializeField]
        private Text m_Value2 = null;

        [SerializeField]
        private Text m_Price2 = null;

        [SerializeField]
        private GameObject m_Item2 = null;

        [SerializeField]
        private Text m_Value3 = null;

        [SerializeField]
        private Text m_Price3 = null;

        [SerializeField]
        private GameObject m_Item3 = null;

        /// <summary>
        /// These are the ids for the first, second and third item, in order. Only indices 0 to 2
        /// are read, so the list must hold at least three entries or Start throws.
        /// </summary>
        [Header("Goods IDs")]
        [SerializeField]
        private List<int> goodsIds = new List<int>() { 12, 13, 14 };

        private void Start()
        {
            IDataTable<DRGoods> dtGoods = GameEntry.DataTable.GetDataTable<DRGoods>();
            // Each row is tested against all three ids. A row that matches none is skipped, and an
            // item whose id never appears keeps its existing text and gets no click.
            foreach (DRGoods goods in dtGoods)
            {
                if (goods.Id == goodsIds[0])
                {
                    m_Value1.text = goods.Num.ToString();
                    // PayType 1 puts a dollar sign before the amount, and any other value shows
                    // the bare number. For example, PayNum 2 gives "$2" with PayType 1 and "2"
                    // otherwise.
                    m_Price1.text = goods.PayType == 1 ? "$" + goods.PayNum : goods.PayNum.ToString();
                    EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_Item1), (go) =>
                    {
                        // Each row's lambda captures that row's own goods, so each row buys its
                        // own PayCode.
                        Purchaser.instance.BuyProduct(goods.PayCode);
                    });
                }
                else if (goods.Id == goodsIds[1])
                {
                    m_Value2.text = goods.Num.ToString();
                    m_Price2.text = goods.PayType == 1 ? "$" + goods.PayNum : goods.PayNum.ToString();
                    EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_Item2), (go) =>
                    {
                        Purchaser.instance.BuyProduct(goods.PayCode);
                    });
                }
                else if (goods.Id == goodsIds[2])
                {
                    m_Value3.text = goods.Num.ToString();
                    m_Price3.text = goods.PayType == 1 ? "$" + goods.PayNum : goods.PayNum.ToString();
                    EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_Item3), (go) =>
                    {
                        Purchaser.instance.BuyProduct(goods.PayCode);
                    });
                }
            }
        }

        private void OnEnable()
        {
            // The handler is added here and removed in OnDisable, so rewards are granted only
            // while the shop is enabled and re-enabling does not subscribe twice.
            // Purchaser.instance must already exist at both points.
            Purchaser.instance.onItemPurchased += OnPurchaseItem;
        }

        private void OnDisable()
        {
            Purchaser.instance.onItemPurchased -= OnPurchaseItem;
        }

        private void OnPurchaseItem(IAPItem item, int index)
        {
            if (item == null)
            {
                return;
            }

            DRGoods goods = null;
            IDataTable<DRGoods> dtGoods = GameEntry.DataTable.GetDataTable<DRGoods>();
            // The first row whose PayCode equals the product id wins. A product with no matching
            // row grants nothing.
            foreach (DRGoods v in dtGoods)
            {
                if (item.productID.Equals(v.PayCode))
                {
                    goods = v;
                    break;
                }
            }

            if (goods == null)
            {
                return;
            }

            // Type values 1 to 4 each pick which player total receives Num. Any other type grants
            // nothing.
            if (goods.Type == 1)
            {
                GameEntry.GM.PlayerInfo.AddCorrectAnswer(goods.Num);
            }
            else if (goods.Type == 2)
            {
                GameEntry.GM.PlayerInfo.AddLife(goods.Num);
            }
            else if (goods.Type == 3)
            {
                GameEntry.GM.PlayerInfo.AddDimand(goods.Num);
            }
            else if (goods.Type == 4)
            {
                GameEntry.GM.PlayerInfo.AddCoin(goods.Num);
            }
        }
    }
}
