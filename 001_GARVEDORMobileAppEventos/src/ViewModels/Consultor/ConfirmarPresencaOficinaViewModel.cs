/*
 * Backs the voucher attendance screen. It loads the consultant's events and then the vouchers of
 * one event into bindable properties, and it confirms a participant's presence from a scanned QR
 * code. A scan is resolved to a participant with PostQrCodeParticipanteAsync. Presence is then
 * confirmed against the current IsIdVoucher and IsTpVoucher, so a voucher should be selected
 * before scanning. IsBusy makes a scan that arrives during another one return at once. Each
 * failure is shown through DialogServices and returned as false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Models.Consultor;
using GARVEDOR.MobileApp.Eventos.Services;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels.Consultor
{
    [Preserve(AllMembers = true)]
    public class ConfirmarPresencaOficinaViewModel : BaseViewModel
    {
        readonly IConsultorService ConsultorService;

        public ConfirmarPresencaOficinaViewModel()
        {
            ConsultorService = DependencyService.Get<IConsultorService>();
            IsTitle = "Presença Voucher";
        }

        private List<Evento> _isEventos;
        public List<Evento> IsEventos
        {
            get => _isEventos;
            set
            {
                _isEventos = value;
                OnPropertyChanged("IsEventos");
            }
        }

        private List<Voucher> _isVouchers;
        public List<Voucher> IsVouchers
        {
            get => _isVouchers;
            set
            {
                _isVouchers = value;
                OnPropertyChanged("IsVouchers");
            }
        }

        private int _isIdEvento;
        public int IsIdEvento
        {
            get => _isIdEvento;
            set
            {
                _isIdEvento = value;
                OnPropertyChanged("IsIdEvento");
            }
        }

        private int _isIdVoucher;
        /// <summary>
        /// This is the selected voucher id sent with every confirmation. It stays 0 until it is
        /// set.
        /// </summary>
        public int IsIdVoucher
        {
            get => _isIdVoucher;
            set
            {
                _isIdVoucher = value;
                OnPropertyChanged("IsIdVoucher");
            }
        }

        private string _isTpVoucher;
        /// <summary>
        /// This is the voucher type sent with IsIdVoucher on every confirmation. It stays null
        /// until it is set.
        /// </summary>
        public string IsTpVoucher
        {
            get => _isTpVoucher;
            set
            {
                _isTpVoucher = value;
                OnPropertyChanged("IsTpVoucher");
            }
        }

        private ParticipanteDados _isParticipante;
        /// <summary>
        /// This holds the last participant found by a scan, and it is kept even when that
        /// participant's confirmation then fails.
        /// </summary>
        public ParticipanteDados IsParticipante
        {
            get => _isParticipante;
            set
            {
                _isParticipante = value;
                OnPropertyChanged("IsParticipante");
            }
        }

        /// <summary>
        /// A null from the service becomes an empty list, so the bound list never receives null.
        /// </summary>
        public async Task<List<Evento>> GetEventosAsync(bool Inicializou)
        {
            var Retorno = await ConsultorService.GetEventosAsync();
            IsEventos = Retorno ?? new List<Evento>();
            return IsEventos;
        }

        /// <summary>
        /// Vouchers are fetched for the event id passed in, and a null result also becomes an empty
        /// list.
        /// </summary>
        public async Task<List<Voucher>> GetVouchersEventoAsync(int p_idEvento)
        {
            var Retorno = await ConsultorService.GetVouchersEventoAsync(p_idEvento);
            IsVouchers = Retorno ?? new List<Voucher>();
            return IsVouchers;
        }

        /// <summary>
        /// Returns true for a skipped scan, an empty code or a successful confirmation. It returns
        /// false only when the participant is not found, the confirmation is refused, or an
        /// exception occurs.
        /// </summary>
        public async Task<bool> ActionEscanearParticipante(string QrParticipante)
        {
            // A scan that arrives while another is confirmed is skipped here, before the finally
            // below could clear the running one's IsBusy.
            if (IsBusy)
            {
                return true;
            }
            try
            {
                if (IsBusy == false)
                {
                    IsBusy = true;
                    // An empty string means no code was read, so no service call is made and the
                    // method falls through to return true.
                    if (QrParticipante != "")
                    {
                        ParticipanteDados Participante = await ConsultorService.PostQrCodeParticipanteAsync(QrParticipante);
                        if (Participante != null)
                        {
                            IsParticipante = Participante;
                            // The server confirms using the participant's id together with the
                            // currently selected voucher id and type.
                            if (await ConsultorService.PostConfirmarPresencaParticipanteAsync(Participante.idParticipante, IsIdVoucher, IsTpVoucher))
                            {
                                // On success a four-second toast appears at the top with a fixed
                                // background colour, and a modal message is also awaited
                                // afterwards.
                                ToastConfig ConfigToast = new ToastConfig("Participante Confirmado " + Participante.nmParticipante)
                                {
                                    Duration = TimeSpan.FromSeconds(4),
                                    Position = ToastPosition.Top
                                };
                                ConfigToast.SetBackgroundColor(System.Drawing.Color.FromArgb(165, 42, 42));
                                UserDialogs.Instance.Toast(ConfigToast);
                                await DialogServices.MostrarMensagem("CONFIRMADO", "Participante Confirmado " + Participante.nmParticipante);
                            }
                            else
                            {
                                await DialogServices.MostrarMensagem("AVISO", "Não Foi Possível Confirmar a Presença Deste Participante - " + Participante.nmParticipante);
                                return false;
                            }
                        }
                        else
                        {
                            IsBusy = false;
                            await DialogServices.MostrarMensagem("AVISO", "Participante Não Encontrado !");
                            return false;
                        }
                    }
                }
                return true;
            }
            catch
            {
                // Any exception from either service call lands here and is reported as an
                // unreadable QR code, even when the failure came from the confirmation.
                IsBusy = false;
                await DialogServices.MostrarMensagem("AVISO", "Não Foi Possível Identificar Este QrCode !");
                return false;
            }
            finally
            {
                // Runs on every exit path of a scan that was not skipped, including the early
                // returns, so IsBusy is always reset here.
                IsBusy = false;
            }
        }
    }
}
