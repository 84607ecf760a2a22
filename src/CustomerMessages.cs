using System.Collections.Generic;

/// <summary>
/// One customer the server sends to the canteen; id is its row of 顾客表 (CustomerTable). BUY_FOOD
/// and PAY_GOLD send it back to name the customer.
/// </summary>
public class CustomerData
{
    public int id { get; set; }
}

/// <summary>
/// Clip indices of the customer's layers: the animator plays name + index ("walk2"). A negative
/// acc means no accessory.
/// </summary>
public class CustomerClothing
{
    public int acc;
    public int pants;
    public int clothes;
    public int hair;
}

public class RequestGET_CUSTOMER_DATA
{
    public int id { get; set; }
    public GET_CUSTOMER_DATA data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// The request carries no fields: the server picks the customers for the player's canteen.
/// </summary>
public class GET_CUSTOMER_DATA
{
}

public class ReceiveCustomerData
{
    public int code { get; set; }
    public CustomerDatas data { get; set; }
    public int id { get; set; }
}
public class CustomerDatas
{
    public List<CustomerData> customerDataList { get; set; }
}
