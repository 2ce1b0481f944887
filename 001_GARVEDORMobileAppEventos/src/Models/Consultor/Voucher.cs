/*
 * Voucher entry whose date and time arrive as text in dtVoucher and hrVoucher, while dtAgenda is a
 * nullable DateTime.
 */
using System;

namespace GARVEDOR.MobileApp.Eventos.Models.Consultor
{
    public class Voucher
    {
      
        public int id { get; set; }
        public string tpVoucher { get; set; }
        public string dsTituloVoucher { get; set; }
        public string dtVoucher { get; set; }
        public string hrVoucher { get; set; }
        public DateTime? dtAgenda { get; set; }
     

    }

}
