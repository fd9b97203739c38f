/*
 * Shows a static copy of the current truck to customise, keeps a running cost for pending colour
 * and part choices, and writes them to Prefs on apply. SetTruck opens the view and rebuilds the
 * model only when the truck has changed. ChangeColor, ChangeHeadColor and the three Instiate
 * wrappers update the model and the total, RemoveSelection undoes a slot, and ApplyChanges charges
 * and saves. The slot prices and colour flags record what total holds, so each change takes out
 * its old share before it adds the new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TruckDetail : MonoBehaviour {

    private GameObject truck;

    /// <summary>
    /// Cost of everything pending: the three slot prices plus 500 for each changed colour.
    /// ApplyChanges charges this amount and resets it to 0.
    /// </summary>
    private float total;

    /// <summary>
    /// Reflection intensity from before SetTruck forced it to 1. OnDisable puts it back.
    /// </summary>
    private float refIntencity;

    /// <summary>
    /// Whether the 500 fee for a changed body or head colour is already in total, so that repeated
    /// picks charge it only once.
    /// </summary>
    private bool bottomPriceAdded;
    private bool topPriceAdded;

    /// <summary>
    /// Item ids chosen for each slot. 0 means no item and makes ApplyChanges clear that saved slot.
    /// </summary>
    private int selectedMiddle;
    private int selectedBottom;
    private int selectedTop;

    /// <summary>
    /// Price each slot currently adds to total. It is 0 when the slot is empty or the chosen item
    /// is already owned.
    /// </summary>
    private float TopPrice;
    private float MiddlePrice;
    private float BottomPrice;

    /// <summary>
    /// Truck the model was built for, compared with Prefs.CurrentTruck to skip the rebuild. An
    /// empty colour value means no pending change.
    /// </summary>
    private string truckName = string.Empty;
    private string selectedHeadColor = string.Empty;
    private string selectedBottomColor = string.Empty;

    public void SetTruck()
    {
        GameObject.Find("Assets").transform.Find("TruckDetail").gameObject.SetActive(true);
        this.refIntencity = RenderSettings.reflectionIntensity;
        RenderSettings.reflectionIntensity = 1f;

        // Rebuilds only for a different truck. Otherwise the model and the pending choices from
        // the last visit stay.
        if(this.truckName != Prefs.CurrentTruck)
        {
            // Instantiated copies carry "Clone" in their names, so this removes the previous
            // display truck.
            foreach (Transform child in GameObject.Find("Assets/TruckDetail").transform)
                if (child.name.Contains("Clone"))
                    Destroy(child.gameObject);

            this.truckName = Prefs.CurrentTruck;

            this.truck = Instantiate(Resources.Load("Truck/" + Prefs.CurrentTruck), GameObject.Find("Assets/TruckDetail").transform) as GameObject;

            // Destroy takes effect at the end of the frame, so this stops physics on the copy
            // until the Rigidbody is removed below.
            this.truck.GetComponent<Rigidbody>().isKinematic = true;

            // Strips the driving, damage, physics, sound, camera and helper parts, leaving only
            // the visible model to orbit around.
            Destroy(this.truck.transform.Find("Wheel Colliders").gameObject);
            Destroy(this.truck.GetComponent<RCC_CarControllerV3>());
            Destroy(this.truck.GetComponent<TruckDamage>());
            Destroy(this.truck.GetComponent<Rigidbody>());
            Destroy(this.truck.transform.Find("PlayerTraffic").gameObject);
            Destroy(this.truck.transform.Find("Chassis/Head").Find("Interior").gameObject);
            Destroy(this.truck.transform.Find("Chassis").GetComponent<RCC_Chassis>());
            Destroy(this.truck.transform.Find("Chassis/Head").GetComponent<ConfigurableJoint>());
            Destroy(this.truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>());
            Destroy(this.truck.transform.Find("Chassis/Shadow").gameObject);
            Destroy(this.truck.transform.Find("Sounds").gameObject);
            Destroy(this.truck.transform.Find("All Contact Particles").gameObject);
            Destroy(this.truck.transform.Find("All Audio Sources").gameObject);
            Destroy(this.truck.transform.Find("CameraPos").gameObject);
            Destroy(this.truck.transform.Find("Static").gameObject);
            Destroy(this.truck.transform.Find("COM").gameObject);

            // Clearing the tags keeps checks such as the "Player" tests in the trigger scripts
            // from matching this copy.
            this.truck.tag = "Untagged";
            
            int upgradeLayer = LayerMask.NameToLayer("Upgrade");

            foreach (Transform child in this.truck.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.layer = upgradeLayer;
                child.tag = "Untagged";
            }

            GameObject.Find("Assets/TruckDetail/Camera").GetComponent<MouseOrbit>().target = this.truck.transform;

            // A colour is a texture under Truck/Colors. "Grey" means no detail texture at all.
            if (Prefs.TruckBottomColor != "Grey")
                this.truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckBottomColor) as Texture);
            else
                this.truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);

            if (Prefs.TruckTopColor != "Grey")
                this.truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckTopColor) as Texture);
            else
                this.truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);

            this.selectedBottomColor = string.Empty;
            this.selectedHeadColor = string.Empty;
            
            // Option children other than Remove and Close are items named by their integer id, and
            // each has a Selected marker.
            foreach (Transform t in this.transform.Find("Options/Top"))
                if (t.name != "Remove" && t.name != "Close")
                    t.Find("Selected").gameObject.SetActive(false);

            foreach (Transform t in this.transform.Find("Options/Middle"))
                if (t.name != "Remove" && t.name != "Close")
                    t.Find("Selected").gameObject.SetActive(false);

            foreach (Transform t in this.transform.Find("Options/Bottom"))
                if (t.name != "Remove" && t.name != "Close")
                    t.Find("Selected").gameObject.SetActive(false);

            // Shows the parts already saved. This runs before the prices are reset so that
            // InstiateItem's selection state matches the saved items, and those items add nothing
            // to total. A slot with no saved part starts with nothing selected, not with the part
            // picked on the last truck shown.
            this.selectedMiddle = this.selectedBottom = this.selectedTop = 0;
            if (Prefs.TruckMiddleItem != 0)
                this.InstiateItem(Prefs.TruckMiddleItem, "Middle");

            if (Prefs.TruckBottomItem != 0)
                this.InstiateItem(Prefs.TruckBottomItem, "Bottom");

            if (Prefs.TruckTopItem != 0)
                this.InstiateItem(Prefs.TruckTopItem, "Top");

            this.bottomPriceAdded = false;
            this.topPriceAdded = false;

            this.TopPrice = 0f;
            this.MiddlePrice = 0f;
            this.BottomPrice = 0f;

            this.total = 0f;
            this.SetPrice();
        }

        // Runs on every opening, not only on a rebuild, because purchases made by ApplyChanges
        // change which items show Owned instead of Price.
        foreach(string group in new string[] { "Middle", "Bottom", "Top"})
            foreach (Transform t in this.transform.Find("Options/" + group))
            {
                if(t.name != "Remove" && t.name != "Close")
                {
                    bool bought = false;

                    switch (group)
                    {
                        // int.Parse needs each item child to be named by its numeric id.
                        case "Top": bought = Prefs.GetBoughtTopItem(this.truckName, int.Parse(t.name)); break;
                        case "Middle": bought = Prefs.GetBoughtMiddleItem(this.truckName, int.Parse(t.name)); break;
                        case "Bottom": bought = Prefs.GetBoughtBottomItem(this.truckName, int.Parse(t.name)); break;
                    }

                    t.Find("Price").gameObject.SetActive(!bought);
                    t.Find("Owned").gameObject.SetActive(bought);
                }
            }

        // The Renault gets no colour panel, so its colours can't be changed here.
        if(this.truckName == "Renault")
            this.transform.Find("Colors").gameObject.SetActive(false);
        else
            this.transform.Find("Colors").gameObject.SetActive(true);

        this.gameObject.SetActive(true);
    }

    public void ApplyChanges()
    {
        // When there isn't enough money, this shows NoMoney and saves nothing. The pending choices
        // and total stay as they are.
        if(Prefs.Money < this.total)
        {
            this.transform.Find("NoMoney").gameObject.SetActive(true);
            return;
        }

        // Empty means the colour wasn't touched, so the saved colour is kept.
        if(this.selectedBottomColor != string.Empty)
        {
            Prefs.TruckBottomColor = this.selectedBottomColor;
        }

        if(this.selectedHeadColor != string.Empty)
        {
            Prefs.TruckTopColor = this.selectedHeadColor;
        }

        // A selected item is saved and marked bought for this truck, so later visits show it as
        // Owned and price it at 0. A value of 0 clears the saved slot.
        if(this.selectedMiddle != 0)
        {
            Prefs.TruckMiddleItem = this.selectedMiddle;
            Prefs.SetBoughtMiddleItem(this.truckName, this.selectedMiddle);
        } else
        {
            Prefs.TruckMiddleItem = 0;
        }

        if(this.selectedBottom != 0)
        {
            Prefs.TruckBottomItem = this.selectedBottom;
            Prefs.SetBoughtBottomItem(this.truckName, this.selectedBottom);
        }
        else
        {
            Prefs.TruckBottomItem = 0;
        }

        if(this.selectedTop != 0)
        {
            Prefs.TruckTopItem = this.selectedTop;
            Prefs.SetBoughtTopItem(this.truckName, this.selectedTop);
        }
        else
        {
            Prefs.TruckTopItem = 0;
        }

        // Called only after the new choices have been stored in Prefs.
        Camera.main.GetComponent<Init>().SetUpgrade();

        GameObject.Find("Assets/TruckDetail").SetActive(false);

        // The charge comes after saving. For example, a changed body colour plus an unowned middle
        // item labelled "$2,000" gives a total of 2500, so Money drops by 2500 and MoneySpent
        // rises by 2500.
        Prefs.Money -= this.total;
        Prefs.MoneySpent += this.total;
        transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
        // Resets the pending cost. The selected ids stay, since they now match what is saved.
        // truckName is unchanged, so the next SetTruck reuses the model.
        this.total = 0f;
        this.SetPrice();
        this.selectedHeadColor = string.Empty;
        this.selectedBottomColor = string.Empty;

        this.gameObject.SetActive(false);

        this.bottomPriceAdded = false;
        this.topPriceAdded = false;

        this.TopPrice = 0f;
        this.MiddlePrice = 0f;
        this.BottomPrice = 0f;
    }

    private void OnDisable()
    {
        Debug.Log("点击取消/应用更改埋点");
        GarletraSDKManager.instance.ShowRewardVideo(6);
        // Restores the intensity saved by SetTruck and hides the 3D view along with this panel.
        RenderSettings.reflectionIntensity = this.refIntencity;
        GameObject.Find("Assets").transform.Find("TruckDetail").gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Previews the body colour, then keeps one 500 fee in total while it differs from the saved
    /// colour. With "Red" saved: picking "Blue" adds 500, picking "Green" adds nothing more, and
    /// picking "Red" takes the 500 back.
    /// </summary>
    public void ChangeColor(string color)
    {
        if(color != "Grey")
            this.truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + color) as Texture);
        else
            this.truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);

        this.selectedBottomColor = color;

        if (Prefs.TruckBottomColor != this.selectedBottomColor)
        {
            if (!this.bottomPriceAdded)
                this.total += 500f;

            this.bottomPriceAdded = true;
        } else
        {
            if (this.bottomPriceAdded)
            {
                this.total -= 500f;
                this.bottomPriceAdded = false;
            }
        }

        this.SetPrice();
    }

    /// <summary>
    /// Works like ChangeColor for the head, checked against Prefs.TruckTopColor with its own flag.
    /// </summary>
    public void ChangeHeadColor(string color)
    {
        if (color != "Grey")
            this.truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + color) as Texture);
        else
            this.truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);

        this.selectedHeadColor = color;

        if (Prefs.TruckTopColor != this.selectedHeadColor)
        {
            if (!this.topPriceAdded)
                this.total += 500f;

            this.topPriceAdded = true;
        }
        else
        {
            if (this.topPriceAdded)
            {
                this.total -= 500f;
                this.topPriceAdded = false;
            }
        }

        this.SetPrice();
    }

    /// <summary>
    /// Refreshes both the Apply button and the confirmation text from total.
    /// </summary>
    private void SetPrice()
    {
        this.transform.Find("Apply/Text").GetComponent<Text>().text = "Total : " + TsTools.MoneyStr(this.total);
        this.transform.Find("Sure/Bg/Text").GetComponent<Text>().text = "Are you sure? Do you want to apply changes for " + TsTools.MoneyStr(this.total) + " ?";
    }

    /// <summary>
    /// Shows an item in a slot without touching total, because the wrappers handle the cost. Top
    /// items hang under Chassis/Head and the others under Chassis.
    /// </summary>
    public void InstiateItem(int item, string type)
    {
        // A slot holds one item, so the old one is cleared first.
        foreach (Transform child in truck.transform.Find("Chassis/" + (type == "Top" ? "Head/" : string.Empty) + "Upgrade/" + type))
            Destroy(child.gameObject);

        GameObject upgradeItem = Instantiate(Resources.Load("Truck/Upgrade/" + type + "/" + item),
            truck.transform.Find("Chassis/" + (type == "Top" ? "Head/" : string.Empty) + "Upgrade/" + type)) as GameObject;

        int upgradeLayer = LayerMask.NameToLayer("Upgrade");

        foreach (Transform child in upgradeItem.GetComponentsInChildren<Transform>(true))
            child.gameObject.layer = upgradeLayer;

        IEnumerable<Custom.UpgradePos> upgradePos;

        // Any type other than Top or Middle uses the bottom layout list.
        switch (type)
        {
            case "Top": upgradePos = Custom.TopItemsPos; break;
            case "Middle": upgradePos = Custom.MiddleItemsPos; break;
            default: upgradePos = Custom.BottomItemsPos; break;
        }

        // The first entry matching both the current truck and the item sets the placement. Only
        // then is the slot's selected id recorded.
        foreach(Custom.UpgradePos p in upgradePos)
        {
            if(p.truck == Prefs.CurrentTruck && item == p.item)
            {
                upgradeItem.transform.localPosition = p.pos;
                upgradeItem.transform.localRotation = Quaternion.Euler(p.rot);
                upgradeItem.transform.localScale = p.scale;

                if (type == "Bottom")
                    this.selectedBottom = item;
                else if (type == "Middle")
                    this.selectedMiddle = item;
                else if (type == "Top")
                    this.selectedTop = item;
                break;
            }
        }

        {
            // Marks only this item as selected and shows the slot's Remove button, whether or not
            // a layout entry matched.
            foreach (Transform t in this.transform.Find("Options/" + type))
                if (t.name != "Remove" && t.name != "Close")
                    t.Find("Selected").gameObject.SetActive(false);

            this.transform.Find("Options/" + type + "/" + item + "/Selected").gameObject.SetActive(true);
            this.transform.Find("Options/" + type + "/Remove").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Swaps the slot's old price for the new one, so switching items doesn't pile up cost. For
    /// example, picking an item labelled "$3,000" and then one labelled "$5,000" leaves 5000 from
    /// this slot. Picking an owned item only takes the old price out.
    /// </summary>
    public void InstiateTop(int item)
    {
        this.InstiateItem(item, "Top");

        if (!Prefs.GetBoughtTopItem(this.truckName, item))
        {
            if (this.TopPrice != 0f)
                this.total -= this.TopPrice;

            string priceStr = this.transform.Find("Options/Top/" + item + "/Price").GetComponent<Text>().text;
            // Commas, dots and currency signs are dropped, so "$1,500" and "1.500€" both parse as
            // 1500.
            priceStr = priceStr.Trim().Replace(",", string.Empty).Replace(".", string.Empty).Replace("$", string.Empty).Replace("€", string.Empty);

            this.TopPrice = float.Parse(priceStr);

            this.total += this.TopPrice;
            this.SetPrice();
        }
        else
        {
            if (this.TopPrice != 0f)
                this.total -= this.TopPrice;

            this.TopPrice = 0f;

            this.SetPrice();
        }
    }

    /// <summary>
    /// Uses the same pricing as InstiateTop, applied to the middle slot.
    /// </summary>
    public void InstiateMiddle(int item)
    {
        this.InstiateItem(item, "Middle");

        if (!Prefs.GetBoughtMiddleItem(this.truckName, item))
        {
            if (this.MiddlePrice != 0f)
                this.total -= this.MiddlePrice;

            string priceStr = this.transform.Find("Options/Middle/" + item + "/Price").GetComponent<Text>().text;
            priceStr = priceStr.Trim().Replace(",", string.Empty).Replace(".", string.Empty).Replace("$", string.Empty).Replace("€", string.Empty);

            this.MiddlePrice = float.Parse(priceStr);

            this.total += this.MiddlePrice;
            this.SetPrice();
        }
        else
        {
            if (this.MiddlePrice != 0f)
                this.total -= this.MiddlePrice;

            this.MiddlePrice = 0f;

            this.SetPrice();
        }
    }

    /// <summary>
    /// Uses the same pricing as InstiateTop, applied to the bottom slot.
    /// </summary>
    public void InstiateBottom(int item)
    {
        this.InstiateItem(item, "Bottom");

        if (!Prefs.GetBoughtBottomItem(this.truckName, item))
        {
            if (this.BottomPrice != 0f)
                this.total -= this.BottomPrice;

            string priceStr = this.transform.Find("Options/Bottom/" + item + "/Price").GetComponent<Text>().text;
            priceStr = priceStr.Trim().Replace(",", string.Empty).Replace(".", string.Empty).Replace("$", string.Empty).Replace("€", string.Empty);

            this.BottomPrice = float.Parse(priceStr);

            this.total += this.BottomPrice;
            this.SetPrice();
        }
        else
        {
            if (this.BottomPrice != 0f)
                this.total -= this.BottomPrice;

            this.BottomPrice = 0f;

            this.SetPrice();
        }
    }

    /// <summary>
    /// Refunds the slot's price, clears its Selected markers and hides Remove. The model is cleared
    /// only when an item was selected.
    /// </summary>
    public void RemoveSelection(string type)
    {
        int selectedItem = 0;

        if (type == "Bottom")
        {
            if (this.BottomPrice != 0f)
                this.total -= this.BottomPrice;

            this.BottomPrice = 0f;
            selectedItem = this.selectedBottom;
        } else if(type == "Middle")
        {
            if (this.MiddlePrice != 0f)
                this.total -= this.MiddlePrice;

            this.MiddlePrice = 0f;
            selectedItem = this.selectedMiddle;
        } else if(type == "Top")
        {
            if (this.TopPrice != 0f)
                this.total -= this.TopPrice;

            this.TopPrice = 0f;
            selectedItem = this.selectedTop;
        }

        this.SetPrice();

        foreach (Transform t in this.transform.Find("Options/" + type))
            if (t.name != "Remove" && t.name != "Close")
                t.Find("Selected").gameObject.SetActive(false);

        if(selectedItem != 0)
        {
            foreach (Transform child in truck.transform.Find("Chassis/" + (type == "Top" ? "Head/" : string.Empty) + "Upgrade/" + type))
                Destroy(child.gameObject);

            // Zero here makes ApplyChanges clear the saved slot.
            if(type == "Bottom")
                this.selectedBottom = 0;
            else if(type == "Middle")
                this.selectedMiddle = 0;
            else if(type == "Top")
                this.selectedTop = 0;
        }

        this.transform.Find("Options/" + type + "/Remove").gameObject.SetActive(false);
    }

}
